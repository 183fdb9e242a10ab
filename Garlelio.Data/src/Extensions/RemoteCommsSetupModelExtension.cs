/*
 * Reads and writes the fields of a RemoteCommsSetupModel by NumPadListType or PickerListType, so
 * one number-pad or picker editor can serve every charge and discharge limit. The number pad
 * writes a decimal through SetValue and reads the current value back as a double through
 * GetSetupModel. Both switches cover the same set of keys and map each key to the same property.
 * Voltage, current and VA each come in Norm, Limp and Scale16 forms, and each direction also has
 * three ramp current/SoC pairs and a limp SoC. Picker input is acted on only for the remote
 * template choice.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class RemoteCommsSetupModelExtension
    {
        /// <summary>
        /// Stores value into the one property that type selects. A type with no case leaves the
        /// model untouched and raises no error, so a key missing here drops the user's entry
        /// without notice.
        /// </summary>
        public static void SetValue(this RemoteCommsSetupModel setup, NumPadListType type, decimal value)
        {
            switch (type)
            {
                case NumPadListType.ChargeNormVolt:
                    setup.Charge_NormVolt = value;
                    break;

                case NumPadListType.ChargeLimpVolt:
                    setup.Charge_LimpVolt = value;
                    break;

                // The Scale16 fields take a ushort, so the decimal is converted explicitly. The
                // fraction is cut toward zero (15.9 becomes 15). A value below 0 or above 65535
                // makes the conversion throw OverflowException, which this method does not catch.
                case NumPadListType.ChargeScale16Volt:
                    setup.Charge_Scale16_volt = (ushort)value;
                    break;

                case NumPadListType.ChargeNormAmp:
                    setup.Charge_NormAmp = value;
                    break;

                case NumPadListType.ChargeLimpAmp:
                    setup.Charge_LimpAmp = value;
                    break;

                case NumPadListType.ChargeScale16Amp:
                    setup.Charge_Scale16_amp = (ushort)value;
                    break;

                case NumPadListType.ChargeNormVa:
                    setup.Charge_NormVA = value;
                    break;

                case NumPadListType.ChargeLimpVa:
                    setup.Charge_LimpVA = value;
                    break;

                case NumPadListType.ChargeScale16Va:
                    setup.Charge_Scale16_va = (ushort)value;
                    break;

                case NumPadListType.DischargeNormVolt:
                    setup.Discharge_NormVolt = value;
                    break;

                case NumPadListType.DischargeLimpVolt:
                    setup.Discharge_LimpVolt = value;
                    break;

                // Uses the same ushort conversion as the charge Scale16 cases, so the same
                // truncation and overflow rules hold on the discharge side.
                case NumPadListType.DischargeScale16Volt:
                    setup.Discharge_Scale16_volt = (ushort)value;
                    break;

                case NumPadListType.DischargeNormAmp:
                    setup.Discharge_NormAmp = value;
                    break;

                case NumPadListType.DischargeLimpAmp:
                    setup.Discharge_LimpAmp = value;
                    break;

                case NumPadListType.DischargeScale16Amp:
                    setup.Discharge_Scale16_amp = (ushort)value;
                    break;

                case NumPadListType.DischargeNormVa:
                    setup.Discharge_NormVA = value;
                    break;

                case NumPadListType.DischargeLimpVa:
                    setup.Discharge_LimpVA = value;
                    break;

                case NumPadListType.DischargeScale16Va:
                    setup.Discharge_Scale16_va = (ushort)value;
                    break;

                // Ramp points are stored as given, with no range check. Each of the three Amp and
                // three Soc entries is set on its own, and no ordering between the three points is
                // checked here.
                case NumPadListType.ChargeRamp1Amp:
                    setup.Charge_Ramp1Amp = value;
                    break;

                case NumPadListType.ChargeRamp2Amp:
                    setup.Charge_Ramp2Amp = value;
                    break;

                case NumPadListType.ChargeRamp3Amp:
                    setup.Charge_Ramp3Amp = value;
                    break;

                // SoC entries take the same decimal path as the currents: entering 80 stores 80m,
                // and GetSetupModel later returns 80.0.
                case NumPadListType.ChargeRamp1Soc:
                    setup.Charge_Ramp1Soc = value;
                    break;

                case NumPadListType.ChargeRamp2Soc:
                    setup.Charge_Ramp2Soc = value;
                    break;

                case NumPadListType.ChargeRamp3Soc:
                    setup.Charge_Ramp3Soc = value;
                    break;

                case NumPadListType.ChargeLimpSoc:
                    setup.Charge_LimpSoc = value;
                    break;

                case NumPadListType.DischargeRamp1Amp:
                    setup.Discharge_Ramp1Amp = value;
                    break;

                case NumPadListType.DischargeRamp2Amp:
                    setup.Discharge_Ramp2Amp = value;
                    break;

                case NumPadListType.DischargeRamp3Amp:
                    setup.Discharge_Ramp3Amp = value;
                    break;

                case NumPadListType.DischargeRamp1Soc:
                    setup.Discharge_Ramp1Soc = value;
                    break;

                case NumPadListType.DischargeRamp2Soc:
                    setup.Discharge_Ramp2Soc = value;
                    break;

                case NumPadListType.DischargeRamp3Soc:
                    setup.Discharge_Ramp3Soc = value;
                    break;

                case NumPadListType.DischargeLimpSoc:
                    setup.Discharge_LimpSoc = value;
                    break;
            }
        }

        /// <summary>
        /// Null or empty text returns before any lookup, so clearing the picker keeps the stored
        /// template. Only the RemoteTemplateOptions picker is handled here; any other picker kind,
        /// such as the control-mode lists that GetValues offers, changes nothing through this
        /// method.
        /// </summary>
        public static void SetValue(this RemoteCommsSetupModel setup, PickerListType type, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (type == PickerListType.RemoteTemplateOptions)
            {
                // Turns the description string back into the enum through RemoteTemplateOptions,
                // the same type GetValues used to build this picker's list.
                setup.RemoteTemplate = EnumHelper.GetValueFromDescription<RemoteTemplateOptions>(value);
                // CheckTemplateOption runs only after the property has been assigned and only when
                // a non-empty template string arrived, so it receives the template that was just
                // chosen.
                setup.CheckTemplateOption(setup.RemoteTemplate);
            }
        }

        /// <summary>
        /// Returns the property that type selects as a double for display in the number pad.
        /// Decimal fields go through an explicit cast, which can round digits beyond double
        /// precision. The ushort Scale16 fields widen to double implicitly with no loss.
        /// </summary>
        public static double GetSetupModel(this RemoteCommsSetupModel setup, NumPadListType type)
        {
            switch (type)
            {
                case NumPadListType.ChargeNormVolt:
                    return (double)setup.Charge_NormVolt;

                case NumPadListType.ChargeLimpVolt:
                    return (double)setup.Charge_LimpVolt;

                case NumPadListType.ChargeScale16Volt:
                    return setup.Charge_Scale16_volt;

                case NumPadListType.ChargeNormAmp:
                    return (double)setup.Charge_NormAmp;

                case NumPadListType.ChargeLimpAmp:
                    return (double)setup.Charge_LimpAmp;

                case NumPadListType.ChargeScale16Amp:
                    return setup.Charge_Scale16_amp;

                case NumPadListType.ChargeNormVa:
                    return (double)setup.Charge_NormVA;

                case NumPadListType.ChargeLimpVa:
                    return (double)setup.Charge_LimpVA;

                case NumPadListType.ChargeScale16Va:
                    return setup.Charge_Scale16_va;

                case NumPadListType.DischargeNormVolt:
                    return (double)setup.Discharge_NormVolt;

                case NumPadListType.DischargeLimpVolt:
                    return (double)setup.Discharge_LimpVolt;

                case NumPadListType.DischargeScale16Volt:
                    return setup.Discharge_Scale16_volt;

                case NumPadListType.DischargeNormAmp:
                    return (double)setup.Discharge_NormAmp;

                case NumPadListType.DischargeLimpAmp:
                    return (double)setup.Discharge_LimpAmp;

                case NumPadListType.DischargeScale16Amp:
                    return setup.Discharge_Scale16_amp;

                case NumPadListType.DischargeNormVa:
                    return (double)setup.Discharge_NormVA;

                case NumPadListType.DischargeLimpVa:
                    return (double)setup.Discharge_LimpVA;

                case NumPadListType.DischargeScale16Va:
                    return setup.Discharge_Scale16_va;

                case NumPadListType.ChargeRamp1Amp:
                    return (double)setup.Charge_Ramp1Amp;

                case NumPadListType.ChargeRamp2Amp:
                    return (double)setup.Charge_Ramp2Amp;

                case NumPadListType.ChargeRamp3Amp:
                    return (double)setup.Charge_Ramp3Amp;

                case NumPadListType.ChargeRamp1Soc:
                    return (double)setup.Charge_Ramp1Soc;

                case NumPadListType.ChargeRamp2Soc:
                    return (double)setup.Charge_Ramp2Soc;

                case NumPadListType.ChargeRamp3Soc:
                    return (double)setup.Charge_Ramp3Soc;

                case NumPadListType.ChargeLimpSoc:
                    return (double)setup.Charge_LimpSoc;

                case NumPadListType.DischargeRamp1Amp:
                    return (double)setup.Discharge_Ramp1Amp;

                case NumPadListType.DischargeRamp2Amp:
                    return (double)setup.Discharge_Ramp2Amp;

                case NumPadListType.DischargeRamp3Amp:
                    return (double)setup.Discharge_Ramp3Amp;

                case NumPadListType.DischargeRamp1Soc:
                    return (double)setup.Discharge_Ramp1Soc;

                case NumPadListType.DischargeRamp2Soc:
                    return (double)setup.Discharge_Ramp2Soc;

                case NumPadListType.DischargeRamp3Soc:
                    return (double)setup.Discharge_Ramp3Soc;

                case NumPadListType.DischargeLimpSoc:
                    return (double)setup.Discharge_LimpSoc;
            }

            // Unknown keys return 0, which a caller cannot tell apart from a field that really
            // holds 0.
            return 0;
        }
    }
}
