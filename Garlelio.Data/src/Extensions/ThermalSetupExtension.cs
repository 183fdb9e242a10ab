/*
 * Moves edits from pickers and numpads into a ThermalControlModel and reads its fields back. It
 * covers low (cool) and high (heat) cell and ambient thresholds, their gaps, and the start and
 * stop timer intervals. Picker text becomes a ControlModes value through
 * EnumHelper.GetValueFromDescription. The numpad getter and setter use the same twelve cases, so a
 * value shown for a type is written back to the same field.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class ThermalSetupExtension
    {
        /// <summary>
        /// Sets the cool or heat control mode from the description text chosen in a picker.
        /// </summary>
        public static void SetValue(this ThermalControlModel setup, PickerListType type, string value)
        {
            // Null or empty text is ignored, so the current mode stays as it is.
            if (string.IsNullOrEmpty(value)) return;

            switch (type)
            {
                case PickerListType.ControlModeCool:
                    // The text is turned into an enum member through its description, so the
                    // picker must offer exactly the description strings of ControlModes.
                    setup.ControlModeCool = EnumHelper.GetValueFromDescription<ControlModes>(value);
                    break;
                case PickerListType.ControlModeHeat:
                    setup.ControlModeHeat = EnumHelper.GetValueFromDescription<ControlModes>(value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the field for type as double; types with no field read as 0.
        /// </summary>
        public static double GetSetupModel(this ThermalControlModel setup, NumPadListType type)
        {
            decimal modelValue;
            switch (type)
            {
                case NumPadListType.LoCellTemp:
                    modelValue = setup.LoCellTemp;
                    break;
                case NumPadListType.LoAmbientTemp:
                    modelValue = setup.LoAmbientTemp;
                    break;
                case NumPadListType.LoCellTempGapCool:
                    modelValue = setup.CoolLoCellTempGap;
                    break;
                case NumPadListType.LoAmbientGapCool:
                    modelValue = setup.CoolLoAmbientGap;
                    break;
                case NumPadListType.StartTimerIntervalCool:
                    modelValue = setup.StartTimerIntervalCool;
                    break;
                case NumPadListType.StopTimerIntervalCool:
                    modelValue = setup.StopTimerIntervalCool;
                    break;
                case NumPadListType.HiCellTemp:
                    modelValue = setup.HiCellTemp;
                    break;
                case NumPadListType.HiAmbientTemp:
                    modelValue = setup.HiAmbientTemp;
                    break;
                case NumPadListType.HiCellTempGapHeat:
                    modelValue = setup.HeatHiCellTempGap;
                    break;
                case NumPadListType.HiAmbientGapHeat:
                    modelValue = setup.HeatHiAmbientGap;
                    break;
                case NumPadListType.StartTimerIntervalHeat:
                    modelValue = setup.StartTimerIntervalHeat;
                    break;
                case NumPadListType.StopTimerIntervalHeat:
                    modelValue = setup.StopTimerIntervalHeat;
                    break;
                default:
                    modelValue = 0M;
                    break;
            }

            // Timer intervals pass through decimal here before becoming double, so every case
            // follows the same path.
            return (double)modelValue;
        }


        /// <summary>
        /// Temperatures and gaps are stored as decimal without change. Any other type is ignored.
        /// </summary>
        public static void SetValue(this ThermalControlModel setup, NumPadListType type, decimal value)
        {
            switch (type)
            {
                case NumPadListType.LoCellTemp:
                    setup.LoCellTemp = value;
                    break;
                case NumPadListType.LoAmbientTemp:
                    setup.LoAmbientTemp = value;
                    break;
                case NumPadListType.LoCellTempGapCool:
                    setup.CoolLoCellTempGap= value;
                    break;
                case NumPadListType.LoAmbientGapCool:
                    setup.CoolLoAmbientGap = value;
                    break;
                case NumPadListType.StartTimerIntervalCool:
                    // Each timer interval is cast to uint. A fraction is dropped (30.9 becomes
                    // 30), and a negative entry throws OverflowException.
                    setup.StartTimerIntervalCool = (uint)value;
                    break;
                case NumPadListType.StopTimerIntervalCool:
                    setup.StopTimerIntervalCool =(uint)value;
                    break;
                case NumPadListType.HiCellTemp:
                    setup.HiCellTemp = value;
                    break;
                case NumPadListType.HiAmbientTemp:
                    setup.HiAmbientTemp = value;
                    break;
                case NumPadListType.HiCellTempGapHeat:
                    setup.HeatHiCellTempGap = value;
                    break;
                case NumPadListType.HiAmbientGapHeat:
                    setup.HeatHiAmbientGap = value;
                    break;
                case NumPadListType.StartTimerIntervalHeat:
                    setup.StartTimerIntervalHeat = (uint)value;
                    break;
                case NumPadListType.StopTimerIntervalHeat:
                    setup.StopTimerIntervalHeat = (uint)value;
                    break;
                default:
                    break;
            }
        }
    }
}
