/*
 * Reads and writes the settings of a ControlChargeModel, selected by the NumPadListType or
 * PickerListType key a caller passes. The numeric setter and getter list the same keys for the
 * same fields, so a value written with a key reads back with that key. A key with no case is
 * ignored on write and reads as 0. Most values live in the model's Setup object, but the two delay
 * keys use the model's own timer-interval properties.
 */
using System.Linq;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Newtonsoft.Json.Linq;

namespace Garlelio.Data.Extensions;

public static class ControlChargeExtension
{
    /// <summary>
    /// Stores value in the field the key selects; a key with no case changes nothing. Casts from
    /// decimal drop the fraction and throw OverflowException when the whole part does not fit: 12.7
    /// written as a temperature stores 12, while 200 does not fit sbyte's -128 to 127.
    /// </summary>
    public static void SetControlChargeValue(this ControlChargeModel setup, NumPadListType type, decimal value)
    {
        switch (type)
        {
            case NumPadListType.ChargeAmbientHiCel:
                setup.Setup.AmbientTempHi = (sbyte)value;
                break;

            case NumPadListType.ChargeAmbientLoCel:
                setup.Setup.AmbientTempLo = (sbyte)value;
                break;

            case NumPadListType.ChargeBypassFinal:
                setup.Setup.FinalBypassAmp = value;
                break;

            case NumPadListType.ChargeBypassInitialVolt:
                setup.Setup.InitalBypassVolt = value;
                break;

            case NumPadListType.ChargeBypassInitial:
                setup.Setup.InitalBypassAmp = value;
                break;

            case NumPadListType.ChargeBypassSession:
                setup.Setup.BypassSessionLo = value;
                break;

            case NumPadListType.ChargeCellTempHiCel:
                setup.Setup.CellTempHi = (sbyte)value;
                break;

            case NumPadListType.ChargeCellTempLoCel:
                setup.Setup.CellTempLo = (sbyte)value;
                break;

            case NumPadListType.ChargeCellVHiCutout:
                setup.Setup.CellVoltHi = value;
                break;

            case NumPadListType.ChargeCellVHiResume:
                setup.Setup.CellVoltResume = value;
                break;

            case NumPadListType.ChargeCellVLimitedPower:
                setup.Setup.CellVoltLimPower = value;
                break;

            case NumPadListType.ChargeDelayResume:
                // The delays become uint, so -1 throws OverflowException rather than wrapping, and
                // 2.9 stores 2.
                setup.StartTimerIntervalValue = (uint)value;
                break;

            case NumPadListType.ChargeDelayStop:
                setup.StopTimerIntervalValue = (uint)value;
                break;

            case NumPadListType.ChargeShuntHiCutout:
                setup.Setup.ShuntVoltHi = value;
                break;

            case NumPadListType.ChargeShuntHiResume:
                setup.Setup.ShuntVoltResume = value;
                break;

            case NumPadListType.ChargeShuntLimitedPower:
                setup.Setup.ShuntVoltLimPower = value;
                break;

            case NumPadListType.ChargeSoCHiCutout:
                setup.Setup.ShuntSocHi = value;
                break;

            case NumPadListType.ChargeSoCHiResume:
                setup.Setup.ShuntSocResume = value;
                break;

            case NumPadListType.ChargeSupplyHiCutout:
                setup.Setup.SupplyVoltHi = value;
                break;

            case NumPadListType.ChargeSupplyHiResume:
                setup.Setup.SupplyVoltResume = value;
                break;

            case NumPadListType.ChargeCompleteResumeCellVolt:
                setup.Setup.CompleteResumeCellVolt = value;
                break;

            case NumPadListType.ChargeCompleteResumeShuntSoc:
                setup.Setup.CompleteResumeShuntSoc = value;
                break;

            case NumPadListType.ChargeCompleteResumeMinInterval:
                // short holds -32768 to 32767, so a larger interval throws OverflowException.
                setup.Setup.CompleteResumeMinInterval = (short)value;
                break;
        }
    }

    /// <summary>
    /// Applies a picker choice. Only the charging-mode picker is handled, and null or empty text
    /// changes nothing. The choice is matched against each ControlModes entry's Value. The matching
    /// entry's Key becomes the setup's ControlMode, and that key's enum description becomes
    /// SelectedControlMode.
    /// </summary>
    public static void SetControlChargeValue(this ControlChargeModel setup, PickerListType type, string value)
    {
        if (string.IsNullOrEmpty(value)) return;
        if (type == PickerListType.ControlChargingMode)
        {
            // FirstOrDefault takes the first entry whose Value equals the text exactly, so a
            // repeated display text resolves to the earliest entry.
            var _new = setup.ControlModes.FirstOrDefault(x => x.Value == value);
            setup.Setup.ControlMode = _new.Key;
            setup.SelectedControlMode = EnumHelper.GetDescription(_new.Key);
        }
    }

    /// <summary>
    /// Returns the field for the key as a double. The sbyte, short, uint or decimal field is first
    /// widened into a decimal, then converted to the nearest double. For example, a stored
    /// CellTempLo of -5 returns -5.0.
    /// </summary>
    public static double GetControlChargeValueModel(this ControlChargeModel setup, NumPadListType type)
    {
        // Starting at zero is what makes a key without a case return 0.
        var val = decimal.Zero;
        switch (type)
        {
            case NumPadListType.ChargeAmbientHiCel:
                val = setup.Setup.AmbientTempHi;
                break;

            case NumPadListType.ChargeAmbientLoCel:
                val = setup.Setup.AmbientTempLo;
                break;

            case NumPadListType.ChargeBypassFinal:
                val = setup.Setup.FinalBypassAmp;
                break;

            case NumPadListType.ChargeBypassInitialVolt:
                val = setup.Setup.InitalBypassVolt;
                break;

            case NumPadListType.ChargeBypassInitial:
                val = setup.Setup.InitalBypassAmp;
                break;

            case NumPadListType.ChargeBypassSession:
                val = setup.Setup.BypassSessionLo;
                break;

            case NumPadListType.ChargeCellTempHiCel:
                val = setup.Setup.CellTempHi;
                break;

            case NumPadListType.ChargeCellTempLoCel:
                val = setup.Setup.CellTempLo;
                break;

            case NumPadListType.ChargeCellVHiCutout:
                val = setup.Setup.CellVoltHi;
                break;

            case NumPadListType.ChargeCellVHiResume:
                val = setup.Setup.CellVoltResume;
                break;

            case NumPadListType.ChargeCellVLimitedPower:
                val = setup.Setup.CellVoltLimPower;
                break;

            case NumPadListType.ChargeDelayResume:
                // The delays are read from the model itself, not from Setup, which is where the
                // setter writes them.
                val = setup.StartTimerIntervalValue;
                break;

            case NumPadListType.ChargeDelayStop:
                val = setup.StopTimerIntervalValue;
                break;

            case NumPadListType.ChargeShuntHiCutout:
                val = setup.Setup.ShuntVoltHi;
                break;

            case NumPadListType.ChargeShuntHiResume:
                val = setup.Setup.ShuntVoltResume;
                break;

            case NumPadListType.ChargeShuntLimitedPower:
                val = setup.Setup.ShuntVoltLimPower;
                break;

            case NumPadListType.ChargeSoCHiCutout:
                val = setup.Setup.ShuntSocHi;
                break;

            case NumPadListType.ChargeSoCHiResume:
                val = setup.Setup.ShuntSocResume;
                break;

            case NumPadListType.ChargeSupplyHiCutout:
                val = setup.Setup.SupplyVoltHi;
                break;

            case NumPadListType.ChargeSupplyHiResume:
                val = setup.Setup.SupplyVoltResume;
                break;

            case NumPadListType.ChargeCompleteResumeCellVolt:
                val = setup.Setup.CompleteResumeCellVolt;
                break;

            case NumPadListType.ChargeCompleteResumeShuntSoc:
                val = setup.Setup.CompleteResumeShuntSoc;
                break;

            case NumPadListType.ChargeCompleteResumeMinInterval:
                val = setup.Setup.CompleteResumeMinInterval;
                break;
        }

        return (double)val;
    }
}
