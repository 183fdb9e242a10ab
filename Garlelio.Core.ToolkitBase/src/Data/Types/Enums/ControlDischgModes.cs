/*
 * Byte-backed discharge control modes, numbered 0–3 exactly as the charge modes are.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ControlDischgModes : byte
{
    Auto = 0,
    [Description("Manual On")]
    ManualOn = 1,
    [Description("Manual Off")]
    ManualOff = 2,
    [Description("Manual Limited Power")]
    ManualLimPower = 3,
}
