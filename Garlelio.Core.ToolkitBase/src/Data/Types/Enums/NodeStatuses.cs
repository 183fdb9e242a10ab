/*
 * Byte-backed node states 0–12 with no Description attributes, plus 255 for an undefined status.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum NodeStatuses : byte
{
    None = 0,
    HighVolt = 1,
    HighTemp = 2,
    Ok = 3,
    Timeout = 4,
    LowVolt = 5,
    Disabled = 6,
    InBypass = 7,
    InitialBypass = 8,
    FinalBypass = 9,
    MissingSetup = 10,
    NoConfig = 11,
    CellOutLimits = 12,
    Undefined = 255
}
