/*
 * Byte-backed strip cycle modes; values 3–7 are unused, and ManualOff displays as Manual
 * Discharge.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ControlStripCycleModes : byte
{
    Auto = 0,
    [Description("Manual On")]
    ManualOn = 1,
    [Description("Manual Discharge")]
    ManualOff = 2,
    [Description("Manual Isolate")]
    ManualIsolate = 8,

}
