/*
 * Declares a settable setup record with a RemoteTemplate choice, a version number and two parallel
 * groups of values prefixed Charge_ and Discharge_. With the prefix removed, each group has the
 * same sixteen names and types as the members of IControlRemoteSetupTarget. Either group can
 * therefore be copied onto a target object field by field, although the interface itself does no
 * copying.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlRemoteSetupSchema
    {
        RemoteTemplateOptions RemoteTemplate { get; set; }
        ushort SetupVers { get; set; }
        /// <summary>
        /// The Amp, VA and Volt values and the Scale16_ members are ushort, so each holds a whole
        /// number from 0 to 65535. How the Scale16_ values relate to the others is not set here.
        /// </summary>
        ushort Charge_LimpAmp { get; set; }
        ushort Charge_LimpVA { get; set; }
        ushort Charge_LimpVolt { get; set; }
        ushort Charge_NormAmp { get; set; }
        ushort Charge_NormVA { get; set; }
        ushort Charge_NormVolt { get; set; }
        ushort Charge_Scale16_amp { get; set; }
        ushort Charge_Scale16_va { get; set; }
        ushort Charge_Scale16_volt { get; set; }
        /// <summary>
        /// The Soc members are decimal while the Ramp Amp members are ushort. Nothing here requires
        /// Ramp1Soc, Ramp2Soc and Ramp3Soc to be in ascending or any other order.
        /// </summary>
        decimal Charge_LimpSoc { get; set; }
        decimal Charge_Ramp1Soc { get; set; }
        decimal Charge_Ramp2Soc { get; set; }
        decimal Charge_Ramp3Soc { get; set; }
        ushort Charge_Ramp1Amp { get; set; }
        ushort Charge_Ramp2Amp { get; set; }
        ushort Charge_Ramp3Amp { get; set; }

        ushort Discharge_LimpAmp { get; set; }
        ushort Discharge_LimpVA { get; set; }
        ushort Discharge_LimpVolt { get; set; }
        ushort Discharge_NormAmp { get; set; }
        ushort Discharge_NormVA { get; set; }
        ushort Discharge_NormVolt { get; set; }
        ushort Discharge_Scale16_amp { get; set; }
        ushort Discharge_Scale16_va { get; set; }
        ushort Discharge_Scale16_volt { get; set; }
        decimal Discharge_LimpSoc { get; set; }
        decimal Discharge_Ramp1Soc { get; set; }
        decimal Discharge_Ramp2Soc { get; set; }
        decimal Discharge_Ramp3Soc { get; set; }
        ushort Discharge_Ramp1Amp { get; set; }
        ushort Discharge_Ramp2Amp { get; set; }
        ushort Discharge_Ramp3Amp { get; set; }
    }
}
