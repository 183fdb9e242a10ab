/*
 * Declares the remote-control setup: Norm and Limp limits for volt, amp and VA, a Scale16 value
 * for each of the three, and three Ramp amp values, each beside a Ramp Soc value. The limits are
 * ushort, while LimpSoc and the Ramp Soc values are decimal.
 */
namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceControlRemoteSetupDto
{
    ushort NormVolt { get; set; }
    ushort NormAmp { get; set; }
    ushort NormVA { get; set; }
    ushort LimpVolt { get; set; }
    ushort LimpAmp { get; set; }
    ushort LimpVA { get; set; }
    ushort Scale16_volt { get; set; }
    ushort Scale16_amp { get; set; }
    ushort Scale16_va { get; set; }
    ushort Ramp1Amp { get; set; }
    ushort Ramp2Amp { get; set; }
    ushort Ramp3Amp { get; set; }
    decimal LimpSoc { get; set; }
    decimal Ramp1Soc { get; set; }
    decimal Ramp2Soc { get; set; }
    decimal Ramp3Soc { get; set; }
}
