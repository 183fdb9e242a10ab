/*
 * Copies numeric and picker edits into and out of the Setup object held by
 * ControlSocLimitSetupModel. Each NumPadListType or PickerListType case selects one field for one
 * of four numbered channels. The numeric setter and getter map the same sixteen cases to the same
 * sixteen fields, so a value read for a case and written back lands where it came from. The picker
 * setter turns display text into a key through BasedOnModes. It then refreshes the matching
 * OrigBasedOn value, so both stay consistent after every picker change.
 */
using System.Linq;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    /// <summary>
    /// Extension methods only: they hold no state and change the model passed in.
    /// </summary>
    public static class SoCLimitExtension
    {
        /// <summary>
        /// Stores value unchanged in the field picked by type; there is no range check or rounding
        /// here. Each channel number has four fields: LoCutout, Lo, Hi and HiCutout.
        /// </summary>
        public static void SetSoCLImitValue(this ControlSocLimitSetupModel setup, NumPadListType type, decimal value)
        {
            switch (type)
            {
                case NumPadListType.SocLimitLoCutout1:
                    setup.Setup.ShuntSocLoCutout1 = value;
                    break;
                case NumPadListType.SocLimitLoCutout2:
                    setup.Setup.ShuntSocLoCutout2 = value;
                    break;
                case NumPadListType.SocLimitLoCutout3:
                    setup.Setup.ShuntSocLoCutout3 = value;
                    break;
                case NumPadListType.SocLimitLoCutout4:
                    setup.Setup.ShuntSocLoCutout4 = value;
                    break;
                case NumPadListType.SocLimitSoCLo1:
                    setup.Setup.ShuntSocLo1 = value;
                    break;
                case NumPadListType.SocLimitSoCLo2:
                    setup.Setup.ShuntSocLo2 = value;
                    break;
                case NumPadListType.SocLimitSoCLo3:
                    setup.Setup.ShuntSocLo3 = value;
                    break;
                case NumPadListType.SocLimitSoCLo4:
                    setup.Setup.ShuntSocLo4 = value;
                    break;
                case NumPadListType.SocLimitSoCHi1:
                    setup.Setup.ShuntSocHi1 = value;
                    break;
                case NumPadListType.SocLimitSoCHi2:
                    setup.Setup.ShuntSocHi2 = value;
                    break;
                case NumPadListType.SocLimitSoCHi3:
                    setup.Setup.ShuntSocHi3 = value;
                    break;
                case NumPadListType.SocLimitSoCHi4:
                    setup.Setup.ShuntSocHi4 = value;
                    break;
                case NumPadListType.SocLimitHiCutout1:
                    setup.Setup.ShuntSocHiCutout1 = value;
                    break;
                case NumPadListType.SocLimitHiCutout2:
                    setup.Setup.ShuntSocHiCutout2 = value;
                    break;
                case NumPadListType.SocLimitHiCutout3:
                    setup.Setup.ShuntSocHiCutout3 = value;
                    break;
                case NumPadListType.SocLimitHiCutout4:
                    setup.Setup.ShuntSocHiCutout4 = value;
                    break;
                // A NumPadListType that is not a SoC limit case is ignored, so one numpad handler
                // can forward every type without filtering first.
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the picker's display text back to a stored key for one of the four BasedOn slots.
        /// </summary>
        public static void SetSoCLImitValue(this ControlSocLimitSetupModel setup, PickerListType type, string value)
        {
            // Null or empty text leaves both BasedOn and OrigBasedOn unchanged, so a cleared
            // picker keeps the last choice.
            if (string.IsNullOrEmpty(value))
                return;

            switch (type)
            {
                case PickerListType.SocLimitBasedOnMode1:
                    {
                        // The lookup matches on the entry's Value, which is the display text, and
                        // stores its Key; if two entries share the same text, the first one wins.
                        var entry = setup.BasedOnModes.FirstOrDefault(x => x.Value == value);
                        setup.Setup.BasedOn1 = entry.Key;
                        // OrigBasedOn1 is taken from CurrentBasedOnState of the key just stored,
                        // so this line must run after BasedOn1 is set.
                        setup.OrigBasedOn1 = setup.CurrentBasedOnState(setup.Setup.BasedOn1);
                    }
                    break;
                case PickerListType.SocLimitBasedOnMode2:
                    {
                        var entry = setup.BasedOnModes.FirstOrDefault(x => x.Value == value);
                        setup.Setup.BasedOn2 = entry.Key;
                        setup.OrigBasedOn2 = setup.CurrentBasedOnState(setup.Setup.BasedOn2);
                    }
                    break;
                case PickerListType.SocLimitBasedOnMode3:
                    {
                        var entry = setup.BasedOnModes.FirstOrDefault(x => x.Value == value);
                        setup.Setup.BasedOn3 = entry.Key;
                        setup.OrigBasedOn3 = setup.CurrentBasedOnState(setup.Setup.BasedOn3);
                    }
                    break;
                case PickerListType.SocLimitBasedOnMode4:
                    {
                        var entry = setup.BasedOnModes.FirstOrDefault(x => x.Value == value);
                        setup.Setup.BasedOn4 = entry.Key;
                        setup.OrigBasedOn4 = setup.CurrentBasedOnState(setup.Setup.BasedOn4);
                    }
                    break;
                // Types other than the four BasedOn modes are ignored.
                default:
                    break;
            }
        }


        /// <summary>
        /// Reads back the same field that SetSoCLImitValue writes for each type, and returns it as
        /// double for the numpad.
        /// </summary>
        public static double GetSoCLImitValueModel(this ControlSocLimitSetupModel setup, NumPadListType type)
        {
            decimal modelValue;
            switch (type)
            {
                case NumPadListType.SocLimitLoCutout1:
                    modelValue = setup.Setup.ShuntSocLoCutout1;
                    break;
                case NumPadListType.SocLimitLoCutout2:
                    modelValue = setup.Setup.ShuntSocLoCutout2;
                    break;
                case NumPadListType.SocLimitLoCutout3:
                    modelValue = setup.Setup.ShuntSocLoCutout3;
                    break;
                case NumPadListType.SocLimitLoCutout4:
                    modelValue = setup.Setup.ShuntSocLoCutout4;
                    break;
                case NumPadListType.SocLimitSoCLo1:
                    modelValue = setup.Setup.ShuntSocLo1;
                    break;
                case NumPadListType.SocLimitSoCLo2:
                    modelValue = setup.Setup.ShuntSocLo2;
                    break;
                case NumPadListType.SocLimitSoCLo3:
                    modelValue = setup.Setup.ShuntSocLo3;
                    break;
                case NumPadListType.SocLimitSoCLo4:
                    modelValue = setup.Setup.ShuntSocLo4;
                    break;
                case NumPadListType.SocLimitSoCHi1:
                    modelValue = setup.Setup.ShuntSocHi1;
                    break;
                case NumPadListType.SocLimitSoCHi2:
                    modelValue = setup.Setup.ShuntSocHi2;
                    break;
                case NumPadListType.SocLimitSoCHi3:
                    modelValue = setup.Setup.ShuntSocHi3;
                    break;
                case NumPadListType.SocLimitSoCHi4:
                    modelValue = setup.Setup.ShuntSocHi4;
                    break;
                case NumPadListType.SocLimitHiCutout1:
                    modelValue = setup.Setup.ShuntSocHiCutout1;
                    break;
                case NumPadListType.SocLimitHiCutout2:
                    modelValue = setup.Setup.ShuntSocHiCutout2;
                    break;
                case NumPadListType.SocLimitHiCutout3:
                    modelValue = setup.Setup.ShuntSocHiCutout3;
                    break;
                case NumPadListType.SocLimitHiCutout4:
                    modelValue = setup.Setup.ShuntSocHiCutout4;
                    break;
                // A type with no SoC limit field reads as 0, which looks the same to the caller as
                // a field really holding 0.
                default:
                    modelValue = 0M;
                    break;
            }

            // The decimal-to-double conversion can round values that have more significant digits
            // than a double holds. The usual short setpoints come through exactly as written.
            return (double)modelValue;
        }
    }
}
