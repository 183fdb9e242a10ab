/*
 * Declares the sixteen settable values of one side of the remote setup. Each one matches, in name
 * and type, a Charge_ or Discharge_ member of IControlRemoteSetupSchema once the prefix is
 * removed, so code written against this one shape can fill either side.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlRemoteSetupTarget
    {
        ushort LimpAmp { get; set; }
        ushort LimpVA { get; set; }
        ushort LimpVolt { get; set; }
        ushort NormAmp { get; set; }
        ushort NormVA { get; set; }
        ushort NormVolt { get; set; }
        ushort Scale16_amp { get; set; }
        ushort Scale16_va { get; set; }
        ushort Scale16_volt { get; set; }
        decimal LimpSoc { get; set; }
        decimal Ramp1Soc { get; set; }
        decimal Ramp2Soc { get; set; }
        decimal Ramp3Soc { get; set; }
        ushort Ramp1Amp { get; set; }
        ushort Ramp2Amp { get; set; }
        ushort Ramp3Amp { get; set; }
    }
}
