/*
 * Byte-backed three-way control mode: Auto, Manual On or Manual Off.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ControlModes : byte
{
    Auto = 0,
    [Description("Manual On")]
    ManualOn = 1,
    [Description("Manual Off")]
    ManualOff = 2
}
