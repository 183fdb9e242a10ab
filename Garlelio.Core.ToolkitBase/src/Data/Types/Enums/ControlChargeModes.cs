/*
 * Byte-backed charge control modes: Auto, or one of three manual overrides with Description
 * display text.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ControlChargeModes : byte
{
    Auto = 0,
    [Description("Manual On")]
    ManualOn = 1,
    [Description("Manual Off")]
    ManualOff = 2,
    [Description("Manual Limited Power")]
    ManualLimPower = 3,

}
