/*
 * Byte-backed NeoPixel status display modes 0–3; only the two SoC modes carry Description text.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum NeoPixelExtStatusModes : byte
{
    None = 0,
    Repeat = 1,
    [Description("Status + 7seg SoC%")]
    SocWith8Segment = 2,
    [Description("Solid SoC% 8seg")]
    Soc8Solid = 3
}
