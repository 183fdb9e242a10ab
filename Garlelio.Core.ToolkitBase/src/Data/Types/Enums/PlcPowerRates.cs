/*
 * Byte-backed power rates using only the even values 0, 2 and 4.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum PlcPowerRates : byte
{
    [Description("Off")]
    Off = 0,
    [Description("Limited Power")]
    LimPower = 2,
    [Description("Normal Power")]
    Normal = 4
}
