/*
 * Copies and compares remote-control settings at two levels. The IControlRemoteSetupSchema
 * overloads handle the full setup: RemoteTemplate, a charge block and a discharge block of sixteen
 * values each (Norm, Limp, three Ramp steps and the Scale16 values), and SetupVers. The
 * IControlRemoteSetupTarget overloads handle one block of the same sixteen values, without
 * prefixes, RemoteTemplate or SetupVers. C# picks the overload from the receiver's static type, so
 * an expression typed as both interfaces makes the call ambiguous and needs a cast.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    /// <summary>
    /// All four methods treat the receiver as the object written to or compared, and the argument
    /// as the object that is only read.
    /// </summary>
    public static class ControlRemoteSetupExtension
    {
        /// <summary>
        /// Copies 34 properties: RemoteTemplate first, then the sixteen Charge_ values, the sixteen
        /// Discharge_ values, and SetupVers last.
        /// </summary>
        public static void Copy(this IControlRemoteSetupSchema target, IControlRemoteSetupSchema source)
        {
            target.RemoteTemplate = source.RemoteTemplate;

            // The charge block and the discharge block are copied as independent sets. Nothing
            // ties a Charge_ value to its Discharge_ counterpart, so the target receives them
            // exactly as they differ in the source.
            target.Charge_NormVolt = source.Charge_NormVolt;
            target.Charge_NormAmp = source.Charge_NormAmp;
            target.Charge_NormVA = source.Charge_NormVA;
            target.Charge_LimpVolt = source.Charge_LimpVolt;
            target.Charge_LimpAmp = source.Charge_LimpAmp;
            target.Charge_LimpVA = source.Charge_LimpVA; 
            target.Charge_LimpSoc = source.Charge_LimpSoc; 
            target.Charge_Ramp1Soc = source.Charge_Ramp1Soc; 
            target.Charge_Ramp2Soc = source.Charge_Ramp2Soc; 
            target.Charge_Ramp3Soc = source.Charge_Ramp3Soc; 
            target.Charge_Ramp1Amp = source.Charge_Ramp1Amp;
            target.Charge_Ramp2Amp = source.Charge_Ramp2Amp;
            target.Charge_Ramp3Amp = source.Charge_Ramp3Amp;
            // The three Scale16 values are copied like any other field; Copy does not change the
            // Norm, Limp or Ramp values copied alongside them.
            target.Charge_Scale16_volt = source.Charge_Scale16_volt;
            target.Charge_Scale16_amp = source.Charge_Scale16_amp;
            target.Charge_Scale16_va = source.Charge_Scale16_va;

            target.Discharge_NormVolt = source.Discharge_NormVolt; 
            target.Discharge_NormAmp = source.Discharge_NormAmp; 
            target.Discharge_NormVA = source.Discharge_NormVA; 
            target.Discharge_LimpVolt = source.Discharge_LimpVolt; 
            target.Discharge_LimpAmp = source.Discharge_LimpAmp; 
            target.Discharge_LimpVA = source.Discharge_LimpVA; 
            target.Discharge_LimpSoc = source.Discharge_LimpSoc; 
            target.Discharge_Ramp1Soc = source.Discharge_Ramp1Soc; 
            target.Discharge_Ramp2Soc = source.Discharge_Ramp2Soc; 
            target.Discharge_Ramp3Soc = source.Discharge_Ramp3Soc; 
            target.Discharge_Ramp1Amp = source.Discharge_Ramp1Amp; 
            target.Discharge_Ramp2Amp = source.Discharge_Ramp2Amp; 
            target.Discharge_Ramp3Amp = source.Discharge_Ramp3Amp; 
            target.Discharge_Scale16_volt = source.Discharge_Scale16_volt; 
            target.Discharge_Scale16_amp = source.Discharge_Scale16_amp; 
            target.Discharge_Scale16_va = source.Discharge_Scale16_va;

            // SetupVers is copied here but left out of the schema EqualTo, so a setup that differs
            // only in SetupVers still compares equal.
            target.SetupVers = source.SetupVers;
        }
        /// <summary>
        /// Compares RemoteTemplate and all 32 charge and discharge values, 33 in all, and returns
        /// false at the first difference. For example, a changed Charge_NormVolt stops evaluation
        /// after two comparisons.
        /// </summary>
        public static bool EqualTo(this IControlRemoteSetupSchema target, IControlRemoteSetupSchema source)
        {
            // rtr is only ever cleared, so it remains true exactly when none of the 33 comparisons
            // finds a difference.
            bool rtr = true;
            if ((source.RemoteTemplate != target.RemoteTemplate) ||
                (source.Charge_NormVolt != target.Charge_NormVolt) ||
                (source.Charge_NormAmp != target.Charge_NormAmp) ||
                (source.Charge_NormVA != target.Charge_NormVA) ||
                (source.Charge_LimpVolt != target.Charge_LimpVolt) ||
                (source.Charge_LimpAmp != target.Charge_LimpAmp) ||
                (source.Charge_LimpVA != target.Charge_LimpVA) ||
                (source.Charge_LimpSoc != target.Charge_LimpSoc) ||
                (source.Charge_Ramp1Soc != target.Charge_Ramp1Soc) ||
                (source.Charge_Ramp2Soc != target.Charge_Ramp2Soc) ||
                (source.Charge_Ramp3Soc != target.Charge_Ramp3Soc) ||
                (source.Charge_Ramp1Amp != target.Charge_Ramp1Amp) ||
                (source.Charge_Ramp2Amp != target.Charge_Ramp2Amp) ||
                (source.Charge_Ramp3Amp != target.Charge_Ramp3Amp) ||
                (source.Charge_Scale16_volt != target.Charge_Scale16_volt) ||
                (source.Charge_Scale16_amp != target.Charge_Scale16_amp) ||
                (source.Charge_Scale16_va != target.Charge_Scale16_va) ||

                (source.Discharge_NormVolt != target.Discharge_NormVolt) ||
                (source.Discharge_NormAmp != target.Discharge_NormAmp) ||
                (source.Discharge_NormVA != target.Discharge_NormVA) ||
                (source.Discharge_LimpVolt != target.Discharge_LimpVolt) ||
                (source.Discharge_LimpAmp != target.Discharge_LimpAmp) ||
                (source.Discharge_LimpVA != target.Discharge_LimpVA) ||
                (source.Discharge_LimpSoc != target.Discharge_LimpSoc) ||
                (source.Discharge_Ramp1Soc != target.Discharge_Ramp1Soc) ||
                (source.Discharge_Ramp2Soc != target.Discharge_Ramp2Soc) ||
                (source.Discharge_Ramp3Soc != target.Discharge_Ramp3Soc) ||
                (source.Discharge_Ramp1Amp != target.Discharge_Ramp1Amp) ||
                (source.Discharge_Ramp2Amp != target.Discharge_Ramp2Amp) ||
                (source.Discharge_Ramp3Amp != target.Discharge_Ramp3Amp) ||
                (source.Discharge_Scale16_volt != target.Discharge_Scale16_volt) ||
                (source.Discharge_Scale16_amp != target.Discharge_Scale16_amp) ||
                (source.Discharge_Scale16_va != target.Discharge_Scale16_va)
                )
            {
                rtr = false;
            }
            return rtr;
        }
        /// <summary>
        /// Copies the sixteen unprefixed values of a single block. This interface has no
        /// RemoteTemplate or SetupVers to move, and the receiver keeps anything else it holds.
        /// </summary>
        public static void Copy(this IControlRemoteSetupTarget target, IControlRemoteSetupTarget source)
        {
            target.NormVolt = source.NormVolt;
            target.NormAmp = source.NormAmp;
            target.NormVA = source.NormVA;
            target.LimpVolt = source.LimpVolt;
            target.LimpAmp = source.LimpAmp;
            target.LimpVA = source.LimpVA;
            target.LimpSoc = source.LimpSoc;
            target.Ramp1Soc = source.Ramp1Soc;
            target.Ramp2Soc = source.Ramp2Soc;
            target.Ramp3Soc = source.Ramp3Soc;
            target.Ramp1Amp = source.Ramp1Amp;
            target.Ramp2Amp = source.Ramp2Amp;
            target.Ramp3Amp = source.Ramp3Amp;
            target.Scale16_volt = source.Scale16_volt;
            target.Scale16_amp = source.Scale16_amp;
            target.Scale16_va = source.Scale16_va;
        }
        /// <summary>
        /// Checks the same sixteen values that Copy moves and leaves none out, so for this
        /// interface the set Copy writes and the set EqualTo compares are identical. The first
        /// mismatch, say in NormVolt, returns false without reading the other fifteen.
        /// </summary>
        public static bool EqualTo(this IControlRemoteSetupTarget target, IControlRemoteSetupTarget source)
        {
            bool rtr = true;
            if ((source.NormVolt != target.NormVolt) ||
                (source.NormAmp != target.NormAmp) ||
                (source.NormVA != target.NormVA) ||
                (source.LimpVolt != target.LimpVolt) ||
                (source.LimpAmp != target.LimpAmp) ||
                (source.LimpVA != target.LimpVA) ||
                (source.LimpSoc != target.LimpSoc) ||
                (source.Ramp1Soc != target.Ramp1Soc) ||
                (source.Ramp2Soc != target.Ramp2Soc) ||
                (source.Ramp3Soc != target.Ramp3Soc) ||
                (source.Ramp1Amp != target.Ramp1Amp) ||
                (source.Ramp2Amp != target.Ramp2Amp) ||
                (source.Ramp3Amp != target.Ramp3Amp) ||
                (source.Scale16_volt != target.Scale16_volt) ||
                (source.Scale16_amp != target.Scale16_amp) ||
                (source.Scale16_va != target.Scale16_va)
                )
            {
                rtr = false;
            }
            return rtr;
        }

    }
}
