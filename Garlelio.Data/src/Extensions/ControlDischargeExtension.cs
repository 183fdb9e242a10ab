/*
 * Reads and writes the settings of a ControlDischargeModel by NumPadListType or PickerListType
 * key, in the same way as the charge extension. The low-side cutout and resume limits use
 * discharge-named keys. Fields with no discharge-named key in these tables use charge-named keys:
 * ambient temperature, high cell temperature, limited power, the delays and SoC resume. The setter
 * and getter list the same keys for the same fields, so a value written with a key reads back with
 * that key.
 */
using System.Linq;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Newtonsoft.Json.Linq;

namespace Garlelio.Data.Extensions;

public static class ControlDischargeExtension
{
    /// <summary>
    /// Stores value in the field the key selects. A key without a case, such as
    /// ChargeCellVHiCutout, changes nothing. Temperatures narrow to sbyte and delays to uint, which
    /// drops the fraction and throws OverflowException out of range. For example, -3.6 stores -3 as
    /// a temperature but throws as a delay.
    /// </summary>
    public static void SetControlDischargeValue(this ControlDischargeModel setup, NumPadListType type,
        decimal value)
    {
        switch (type)
        {
            case NumPadListType.ChargeAmbientHiCel:
                setup.Setup.AmbientTempHi = (sbyte)value;
                break;

            case NumPadListType.ChargeAmbientLoCel:
                setup.Setup.AmbientTempLo = (sbyte)value;
                break;

            case NumPadListType.ChargeCellTempHiCel:
                setup.Setup.CellTempHi = (sbyte)value;
                break;

            // The low cell temperature takes a discharge-named key, while the high one above takes
            // the charge-named key, so callers must pass exactly these members.
            case NumPadListType.DischargeCellTempLoCel:
                setup.Setup.CellTempLo = (sbyte)value;
                break;

            case NumPadListType.DischargeCellVLoCutout:
                setup.Setup.CellVoltLo = value;
                break;

            case NumPadListType.DischargeCellVLoResume:
                setup.Setup.CellVoltResume = value;
                break;

            case NumPadListType.ChargeCellVLimitedPower:
                setup.Setup.CellVoltLimPower = value;
                break;

            case NumPadListType.ChargeDelayResume:
                setup.StartTimerIntervalValue = (uint)value;
                break;

            case NumPadListType.ChargeDelayStop:
                setup.StopTimerIntervalValue = (uint)value;
                break;

            case NumPadListType.DischargeShuntLoCutout:
                setup.Setup.ShuntVoltLo = value;
                break;

            case NumPadListType.DischargeShuntLoResume:
                setup.Setup.ShuntVoltResume = value;
                break;

            case NumPadListType.ChargeShuntLimitedPower:
                setup.Setup.ShuntVoltLimPower = value;
                break;

            case NumPadListType.DischargeSoCLoCutout:
                setup.Setup.ShuntSocLo = value;
                break;

            case NumPadListType.ChargeSoCHiResume:
                setup.Setup.ShuntSocResume = value;
                break;

            case NumPadListType.DischargeSupplyLoCutout:
                setup.Setup.SupplyVoltLo = value;
                break;

            case NumPadListType.DischargeSupplyLoResume:
                setup.Setup.SupplyVoltResume = value;
                break;
        }
    }

    /// <summary>
    /// Handles only the discharging-mode picker and ignores null or empty text. The first
    /// ControlModes entry whose Value equals the text supplies the Key stored as ControlMode. That
    /// key's enum description becomes SelectedControlMode.
    /// </summary>
    public static void SetControlDischargeValue(this ControlDischargeModel setup, PickerListType type, string value)
    {
        if (string.IsNullOrEmpty(value)) return;
        if (type == PickerListType.ControlDischargingMode)
        {
            var _new = setup.ControlModes.FirstOrDefault(x => x.Value == value);
            setup.Setup.ControlMode = _new.Key;
            setup.SelectedControlMode = EnumHelper.GetDescription(_new.Key);
        }
    }

    /// <summary>
    /// Returns the field for the key as a double after widening it to decimal. A key without a case
    /// leaves val at zero, so the result is 0. For example, a stored CellVoltLo of 2.95 comes back
    /// as the double nearest 2.95.
    /// </summary>
    public static double GetControlDischargeValueModel(this ControlDischargeModel setup, NumPadListType type)
    {
        var val = decimal.Zero;
        switch (type)
        {
            case NumPadListType.ChargeAmbientHiCel:
                val = setup.Setup.AmbientTempHi;
                break;

            case NumPadListType.ChargeAmbientLoCel:
                val = setup.Setup.AmbientTempLo;
                break;

            case NumPadListType.ChargeCellTempHiCel:
                val = setup.Setup.CellTempHi;
                break;

            case NumPadListType.DischargeCellTempLoCel:
                val = setup.Setup.CellTempLo;
                break;

            case NumPadListType.DischargeCellVLoCutout:
                val = setup.Setup.CellVoltLo;
                break;

            case NumPadListType.DischargeCellVLoResume:
                val = setup.Setup.CellVoltResume;
                break;

            case NumPadListType.ChargeCellVLimitedPower:
                val = setup.Setup.CellVoltLimPower;
                break;

            case NumPadListType.ChargeDelayResume:
                // The delays come from the model's own interval properties, which is where the
                // setter puts them.
                val = setup.StartTimerIntervalValue;
                break;

            case NumPadListType.ChargeDelayStop:
                val = setup.StopTimerIntervalValue;
                break;

            case NumPadListType.DischargeShuntLoCutout:
                val = setup.Setup.ShuntVoltLo;
                break;

            case NumPadListType.DischargeShuntLoResume:
                val = setup.Setup.ShuntVoltResume;
                break;

            case NumPadListType.ChargeShuntLimitedPower:
                val = setup.Setup.ShuntVoltLimPower;
                break;

            case NumPadListType.DischargeSoCLoCutout:
                val = setup.Setup.ShuntSocLo;
                break;

            case NumPadListType.ChargeSoCHiResume:
                val = setup.Setup.ShuntSocResume;
                break;

            case NumPadListType.DischargeSupplyLoCutout:
                val = setup.Setup.SupplyVoltLo;
                break;

            case NumPadListType.DischargeSupplyLoResume:
                val = setup.Setup.SupplyVoltResume;
                break;
        }

        return (double)val;
    }
}
