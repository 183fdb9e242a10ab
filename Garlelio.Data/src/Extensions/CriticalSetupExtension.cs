/*
 * Turns values chosen in picker and numpad controls into the fields of a CriticalControlModel, and
 * reads the numeric fields back as double. Picker text is matched to an enum value by its
 * description. Numpad values arrive as decimal and are either stored as decimal or narrowed to
 * sbyte or uint, depending on the setting. The numeric SetValue and GetSetupModel cover the same
 * NumPadListType values, so a value written through one can be read back through the other. The
 * limits that AdjustLimits sets for these types keep entered values inside the narrowed ranges.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions;

/// <summary>
/// Extension helper class for setting the setup values
/// </summary>
public static class CriticalSetupExtension
{
    /// <summary>
    /// Sets the value
    /// </summary>
    /// <param name="setup">The setup.</param>
    /// <param name="type">The type.</param>
    /// <param name="value">The value.</param>
    public static void SetValue(this CriticalControlModel setup, PickerListType type, string value)
    {
        // Null or empty text leaves the current mode unchanged, so the description lookup is never
        // given an empty string.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        // Only the control-mode picker is handled here; any other picker type matches no case and
        // changes nothing.
        switch (type)
        {
            case PickerListType.ControlMode:
                // The picker's text is matched against the descriptions of the ControlModes values
                // to recover the enum value to store.
                setup.ControlMode = EnumHelper.GetValueFromDescription<ControlModes>(value);
                break;
        }
    }

    /// <summary>
    /// Sets the value of the setup
    /// </summary>
    /// <param name="setup">The setup.</param>
    /// <param name="type">The type.</param>
    /// <param name="value">The value.</param>
    public static void SetValue(this CriticalControlModel setup, NumPadListType type, decimal value)
    {
        // A numpad type with no case here is ignored, so a type that belongs to another setup
        // model leaves this one untouched.
        switch (type)
        {
            case NumPadListType.LoCellVolt:
                setup.CellVoltLo = value;
                break;

            case NumPadListType.HiCellVolt:
                setup.CellVoltHi = value;
                break;

            case NumPadListType.LoCellTemp:
                // An explicit decimal-to-sbyte conversion drops the fraction toward zero (22.7
                // becomes 22, -7.9 becomes -7) and throws OverflowException outside -128..127. The
                // -40..125 range that AdjustLimits gives the temperature types stays inside those
                // bounds.
                setup.CellTempLo = (sbyte)value;
                break;

            case NumPadListType.HiCellTemp:
                setup.CellTempHi = (sbyte)value;
                break;

            case NumPadListType.LoAmbientTemp:
                // Same truncation and overflow rule as the cell temperatures; AdjustLimits gives
                // the ambient types the same -40..125 range.
                setup.AmbientTempLo = (sbyte)value;
                break;

            case NumPadListType.HiAmbientTemp:
                setup.AmbientTempHi = (sbyte)value;
                break;

            case NumPadListType.LoSupplyVolt:
                setup.SupplyVoltLo = value;
                break;

            case NumPadListType.HiSupplyVolt:
                setup.SupplyVoltHi = value;
                break;

            case NumPadListType.LoShuntVolt:
                setup.ShuntVoltLo = value;
                break;

            case NumPadListType.HiShuntVolt:
                setup.ShuntVoltHi = value;
                break;

            case NumPadListType.IdleShuntVolt:
                setup.ShuntVoltLoIdle = value;
                break;

            case NumPadListType.StopTimerInterval:
                // A decimal-to-uint conversion drops any fraction and throws OverflowException at
                // -1 or below and above uint.MaxValue. AdjustLimits keeps the stop and start timer
                // intervals within 0..1000 in whole steps.
                setup.StopTimerInterval = (uint)value;
                break;

            case NumPadListType.StartTimerInterval:
                setup.StartTimerInterval = (uint)value;
                break;

            case NumPadListType.PreChargeTimeInterval:
                // AdjustLimits caps this interval at 300 and the manual-override timeout below at
                // 600, both with a minimum of 0.
                setup.PrechargeTimeInterval = (uint)value;
                break;
            case NumPadListType.TimeoutManualOverride:
                setup.TimeoutManualOverride = (uint)value;
                break;

            case NumPadListType.ShuntPeakCharge:
                setup.ShuntPeakCharge = value;
                break;

            case NumPadListType.ShuntPeakDischg:
                setup.ShuntPeakDischg = value;
                break;

            case NumPadListType.ShuntCrateCharge:
                setup.ShuntCrateCharge = value;
                break;

            case NumPadListType.ShuntCrateDischg:
                setup.ShuntCrateDischg = value;
                break;

            case NumPadListType.RecoverShuntCharge:
                setup.RecoverShuntChargeLimit = value;
                break;

            case NumPadListType.RecoverShuntDischg:
                setup.RecoverShuntDischgLimit = value;
                break;
        }
    }

    /// <summary>
    /// Gets the setup model.
    /// </summary>
    /// <param name="setup">The setup.</param>
    /// <param name="type">The type.</param>
    /// <returns>System.Double.</returns>
    public static double GetSetupModel(this CriticalControlModel setup, NumPadListType type)
    {
        // Decimal fields are cast to double, which can round decimals with many digits; the other
        // fields convert to double implicitly. Because the temperatures were narrowed on the way
        // in, a cell temperature entered as 22.7 reads back as 22. Any type not listed returns 0,
        // which a caller cannot tell apart from a stored zero.
        return type switch
        {
            NumPadListType.LoCellVolt => (double)setup.CellVoltLo,
            NumPadListType.HiCellVolt => (double)setup.CellVoltHi,
            NumPadListType.LoCellTemp => setup.CellTempLo,
            NumPadListType.HiCellTemp => setup.CellTempHi,
            NumPadListType.LoAmbientTemp => setup.AmbientTempLo,
            NumPadListType.HiAmbientTemp => setup.AmbientTempHi,
            NumPadListType.LoSupplyVolt => (double)setup.SupplyVoltLo,
            NumPadListType.HiSupplyVolt => (double)setup.SupplyVoltHi,
            NumPadListType.StopTimerInterval => setup.StopTimerInterval,
            NumPadListType.StartTimerInterval => setup.StartTimerInterval,
            NumPadListType.LoShuntVolt => (double)setup.ShuntVoltLo,
            NumPadListType.HiShuntVolt => (double)setup.ShuntVoltHi,
            NumPadListType.IdleShuntVolt => (double)setup.ShuntVoltLoIdle,
            NumPadListType.ShuntPeakCharge => (double)setup.ShuntPeakCharge,
            NumPadListType.ShuntPeakDischg => (double)setup.ShuntPeakDischg,
            NumPadListType.ShuntCrateCharge => (double)setup.ShuntCrateCharge,
            NumPadListType.ShuntCrateDischg => (double)setup.ShuntCrateDischg,
            NumPadListType.RecoverShuntCharge => (double)setup.RecoverShuntChargeLimit,
            NumPadListType.RecoverShuntDischg => (double)setup.RecoverShuntDischgLimit,
            NumPadListType.PreChargeTimeInterval => setup.PrechargeTimeInterval,
            NumPadListType.TimeoutManualOverride => setup.TimeoutManualOverride,
            _ => 0,
        };
    }
}
