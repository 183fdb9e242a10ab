/*
 * Byte-backed shunt states; value 3 is not defined, so Charging is 4.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ShuntStatuses : byte
{
    Timeout = 0,
    Discharging = 1,
    Idle = 2,
    Charging = 4
}
