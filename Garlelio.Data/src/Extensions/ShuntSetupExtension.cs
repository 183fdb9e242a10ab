/*
 * Reads and writes the fields of a ShuntSetupModel by NumPadListType or PickerListType. A decimal
 * SetValue pairs with a double GetSetupModel over the same fifteen keys. Three pickers (shunt
 * type, current filter and voltage filter) map back to their enums. Unlike the remote comms model,
 * the Scale16 and Max16 entries are passed the decimal as it is, with no cast in this method.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class ShuntSetupExtension
    {
        /// <summary>
        /// Each key writes one property. ShuntNomCapacity_mAh is also handled by the setup wizard
        /// extension, so the same key edits whichever model the number pad is bound to.
        /// </summary>
        public static void SetValue(this ShuntSetupModel setup, NumPadListType type, decimal value)
        {
            switch (type)
            {
                case NumPadListType.ShuntChargeIdle:
                    setup.ChargeIdle = value;
                    break;

                case NumPadListType.ShuntDischgIdle:
                    setup.DischgIdle = value;
                    break;

                // The low and high recalibration and count pairs are set one at a time, so nothing
                // here checks that the low value stays below the high one.
                case NumPadListType.ShuntSocLoRecal:
                    setup.SocLoRecal = value;
                    break;

                case NumPadListType.ShuntSocHiRecal:
                    setup.SocHiRecal = value;
                    break;

                case NumPadListType.ShuntSocCountLo:
                    setup.SocCountLo = value;
                    break;

                case NumPadListType.ShuntSocCountHi:
                    setup.SocCountHi = value;
                    break;

                case NumPadListType.ShuntNomCapacity_mAh:
                    setup.NomCapacity_mAh = value;
                    break;

                case NumPadListType.ShuntScale16_volt:
                    setup.Scale16_volt = value;
                    break;

                case NumPadListType.ShuntScale16_amp:
                    setup.Scale16_amp = value;
                    break;

                case NumPadListType.ShuntMax16_Charge:
                    setup.Max16_Charge = value;
                    break;

                case NumPadListType.ShuntMax16_Volt:
                    setup.Max16_Volt = value;
                    break;

                case NumPadListType.ShuntMax16_Dischg:
                    setup.Max16_Dischg = value;
                    break;

                case NumPadListType.ShuntMax16Pw_Dischg:
                    setup.Max16Pw_Dischg = value;
                    break;

                case NumPadListType.ShuntMax16Pw_Charge:
                    setup.Max16Pw_Charge = value;
                    break;

                case NumPadListType.ShuntScale16_pw:
                    setup.Scale16_pw = value;
                    break;

            }
        }

        public static void SetValue(this ShuntSetupModel setup, PickerListType type, string value)
        {
            // A null or empty choice leaves the shunt type and both filter settings unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            switch (type)
            {
                case PickerListType.ShuntType:
                    setup.ShuntTypeID = EnumHelper.GetValueFromDescription<ShuntTypes>(value);
                    break;

                // The filter pickers resolve through ShuntFilterAmpModes and ShuntFilterVoltModes.
                // These are the same enums GetValues lists for ShuntCurrentFilter and
                // ShuntVoltFilter, so a string shown by the picker is looked up in the enum it
                // came from.
                case PickerListType.ShuntCurrentFilter:
                    setup.FilterAmp = EnumHelper.GetValueFromDescription<ShuntFilterAmpModes>(value);
                    break;

                case PickerListType.ShuntVoltFilter:
                    setup.FilterVolt = EnumHelper.GetValueFromDescription<ShuntFilterVoltModes>(value);
                    break;
            }
        }

        /// <summary>
        /// Every key that SetValue accepts is read back here through an explicit cast to double,
        /// which can round digits past double precision. For example, 1.23 entered is read back as
        /// the double nearest to 1.23.
        /// </summary>
        public static double GetSetupModel(this ShuntSetupModel setup, NumPadListType type)
        {
            switch (type)
            {
                case NumPadListType.ShuntChargeIdle:
                    return (double)setup.ChargeIdle;

                case NumPadListType.ShuntDischgIdle:
                    return (double)setup.DischgIdle;

                case NumPadListType.ShuntSocLoRecal:
                    return (double)setup.SocLoRecal;

                case NumPadListType.ShuntSocHiRecal:
                    return (double)setup.SocHiRecal;

                case NumPadListType.ShuntSocCountLo:
                    return (double)setup.SocCountLo;

                case NumPadListType.ShuntSocCountHi:
                    return (double)setup.SocCountHi;

                case NumPadListType.ShuntNomCapacity_mAh:
                    return (double)setup.NomCapacity_mAh;

                case NumPadListType.ShuntScale16_volt:
                    return (double)setup.Scale16_volt;

                case NumPadListType.ShuntScale16_amp:
                    return (double)setup.Scale16_amp;

                case NumPadListType.ShuntMax16_Charge:
                    return (double)setup.Max16_Charge;

                case NumPadListType.ShuntMax16_Volt:
                    return (double)setup.Max16_Volt;

                case NumPadListType.ShuntMax16_Dischg:
                    return (double)setup.Max16_Dischg;

                case NumPadListType.ShuntMax16Pw_Dischg:
                    return (double)setup.Max16Pw_Dischg;

                case NumPadListType.ShuntMax16Pw_Charge:
                    return (double)setup.Max16Pw_Charge;

                case NumPadListType.ShuntScale16_pw:
                    return (double)setup.Scale16_pw;
            }

            // Any other key reads as 0, which cannot be told apart from a stored zero.
            return 0;
        }
    }
}
