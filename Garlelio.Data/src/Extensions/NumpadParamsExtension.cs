/*
 * Sets the maximum, minimum and step that govern a numpad entry, chosen by the setting being
 * edited or, in AdjustScale, by a scale divisor. Many NumPadListType values share a range and are
 * grouped under one case. CustomAdjustLimits writes all three limits in one call and is used by
 * several of those groups. The ranges chosen here bound the values that the setup extensions later
 * narrow to sbyte or uint.
 */
using System;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions;

/// <summary>
/// Helper class for adjusting the numpad parameters
/// </summary>
public static class NumpadParamsExtension
{
    /// <summary>
    /// This function to adjusts the limits according to the NumPadListType.
    /// </summary>
    /// <param name="param">The parameter.</param>
    /// <param name="type">The type.</param>
    public static void AdjustLimits(this NumpadParams param, NumPadListType type)
    {
        // Each case sets all three limits. A type with no case reaches the empty default and keeps
        // whatever limits the params object already held, so a numpad reused across settings keeps
        // the previous setting's range.
        switch (type)
        {
            case NumPadListType.SystemId:
                // SystemId and HubId both span the unsigned 16-bit range 0..65535 in whole steps.
                param.Maximum = ushort.MaxValue;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.HubId:
                param.Maximum = ushort.MaxValue;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.FirstCellId:
            case NumPadListType.LastCellId:
            case NumPadListType.EntireFirstCellId:
            case NumPadListType.EntireLastCellId:
                // Cell identifiers range 0..250, one at a time.
                param.Maximum = 250;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.NomSeries:
                // The series count spans a byte, 0..255.
                param.Maximum = byte.MaxValue;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.NomCellVolt:
            case NumPadListType.HiCellVolt:
            case NumPadListType.LoCellVolt:
            case NumPadListType.BypassVoltLevel:
            case NumPadListType.BypassCellVoltBanding:
            case NumPadListType.BypassCellVoltDiff:
            case NumPadListType.BypassLoVoltCutout:
            case NumPadListType.ChargeCellVHiCutout:
            case NumPadListType.ChargeCellVHiResume:
            case NumPadListType.ChargeCellVLimitedPower:
            case NumPadListType.DischargeCellVLoCutout:
                // The cell-voltage group allows 0..5 in 0.05 steps, which is 101 selectable
                // values.
                param.Maximum = 5;
                param.Minimum = 0;
                param.Step = 0.05;
                break;
            case NumPadListType.LoCellTemp:
            case NumPadListType.HiCellTemp:
            case NumPadListType.LoIgnoreTemp:
            case NumPadListType.LoCellTempGapCool:
            case NumPadListType.HiCellTempGapHeat:
            case NumPadListType.ChargeCellTempLoCel:
            case NumPadListType.ChargeCellTempHiCel:
                param.Maximum = 125;
                // From -40 to 125 in steps of 5 gives (125 - (-40)) / 5 = 33 steps, or 34 values.
                // All of them fit the sbyte conversion used when these temperatures are stored.
                param.Minimum = -40;
                param.Step = 5;
                break;
            case NumPadListType.BypassAmpLimit:
            case NumPadListType.BypassExtraAmpLimit:
            case NumPadListType.ChargeBypassInitialVolt:
            case NumPadListType.ChargeBypassInitial:
            case NumPadListType.ChargeBypassFinal:
            case NumPadListType.ChargeCompleteResumeCellVolt:
                param.Maximum = 5;
                param.Minimum = 0;
                // This group allows 0..5 in coarser 0.1 steps, which is 51 values.
                param.Step = 0.1;
                break;
            case NumPadListType.BypassTempLimit:
                // The bypass temperature limit has its own case, with the same values as the
                // temperature group above.
                param.Maximum = 125;
                param.Minimum = -40;
                param.Step = 5;
                break;
            case NumPadListType.BypassImpedance:
                param.Maximum = 100;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.BypassExtraInterval:
            case NumPadListType.BypassStableInterval:
            case NumPadListType.QuickLogInterval:
            case NumPadListType.StopTimerInterval:
            case NumPadListType.StartTimerInterval:
            case NumPadListType.PreChargeTimeInterval:
            case NumPadListType.TimeoutManualOverride:
                // The interval group shares its minimum and step; only the maximum is chosen by
                // the nested switch below.
                param.Minimum = 0;
                param.Step = 1;
                // Traced per type: BypassExtraInterval gets 25, BypassStableInterval 134,
                // PreChargeTimeInterval 300 and TimeoutManualOverride 600. QuickLogInterval and
                // the stop and start timer intervals fall to the default of 1000.
                switch (type)
                {
                    case NumPadListType.BypassExtraInterval:
                    case NumPadListType.BypassStableInterval:
                        param.Maximum = type == NumPadListType.BypassExtraInterval ? 25 : 134;
                        // Returning here has the same effect as the break used by the other inner
                        // cases, because nothing follows the outer switch.
                        return;
                    case NumPadListType.PreChargeTimeInterval:
                    case NumPadListType.TimeoutManualOverride:
                        param.Maximum = type == NumPadListType.PreChargeTimeInterval ? 300 : 600;
                        break;
                    default:
                        param.Maximum = 1000;
                        break;
                }
                break;
            case NumPadListType.BypassShuntChargeLimit:
            case NumPadListType.BypassShuntDischgLimit:
            case NumPadListType.ShuntChargeIdle:
            case NumPadListType.ShuntDischgIdle:
            case NumPadListType.ShuntPeakCharge:
            case NumPadListType.ShuntPeakDischg:
            case NumPadListType.RecoverShuntCharge:
            case NumPadListType.RecoverShuntDischg:
                // Shunt current limits span 0..2500 in 0.1 steps.
                param.Maximum = 2500;
                param.Minimum = 0;
                param.Step = 0.1;
                break;
            case NumPadListType.ShuntSocCountHi:
            case NumPadListType.ShuntSocCountLo:
            case NumPadListType.ShuntSocLoRecal:
            case NumPadListType.ShuntMetricsSoC:
            case NumPadListType.ShuntSocHiRecal:
            case NumPadListType.ChargeSoCHiCutout:
            case NumPadListType.ChargeSoCHiResume:
            case NumPadListType.DischargeSoCLoCutout:
            case NumPadListType.ChargeRamp1Soc:
            case NumPadListType.ChargeRamp2Soc:
            case NumPadListType.ChargeRamp3Soc:
            case NumPadListType.ChargeLimpSoc:
            case NumPadListType.DischargeRamp1Soc:
            case NumPadListType.DischargeRamp2Soc:
            case NumPadListType.DischargeRamp3Soc:
            case NumPadListType.DischargeLimpSoc:
            case NumPadListType.SocLimitLoCutout1:
            case NumPadListType.SocLimitLoCutout2:
            case NumPadListType.SocLimitLoCutout3:
            case NumPadListType.SocLimitLoCutout4:
            case NumPadListType.BypassShuntSocLo:
            case NumPadListType.SocLimitHiCutout1:
            case NumPadListType.SocLimitHiCutout2:
            case NumPadListType.SocLimitHiCutout3:
            case NumPadListType.SocLimitHiCutout4:
            case NumPadListType.SocLimitSoCLo1:
            case NumPadListType.SocLimitSoCLo2:
            case NumPadListType.SocLimitSoCLo3:
            case NumPadListType.SocLimitSoCLo4:
            case NumPadListType.SocLimitSoCHi1:
            case NumPadListType.SocLimitSoCHi2:
            case NumPadListType.SocLimitSoCHi3:
            case NumPadListType.SocLimitSoCHi4:
            case NumPadListType.ChargeCompleteResumeShuntSoc:
                // State-of-charge settings run from -10 to 110 in 0.5 steps, which is 241 values
                // and reaches a little past both ends of 0..100.
                param.Maximum = 110;
                param.Minimum = -10;
                param.Step = 0.5;
                break;
            case NumPadListType.ShuntNomCapacity_mAh:
                // Nominal capacity runs 0..6500 in whole steps.
                param.Maximum = 6500;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.ShuntScale16_volt:
            case NumPadListType.ShuntScale16_amp:
            case NumPadListType.ShuntScale16_pw:
                // Only the maximum is passed, so the defaults in CustomAdjustLimits supply a
                // minimum of 1 and a step of 1, giving 1..1000.
                param.CustomAdjustLimits(1000);
                break;
            case NumPadListType.ShuntMax16_Volt:
            case NumPadListType.ShuntMax16_Charge:
            case NumPadListType.ShuntMax16_Dischg:
            case NumPadListType.ShuntMax16Pw_Charge:
            case NumPadListType.ShuntMax16Pw_Dischg:
                // The step defaults to 1, giving 1..65535.
                param.CustomAdjustLimits(65535, MinValue: 1);
                break;
            case NumPadListType.ShuntMetricsSoCCycles:
            case NumPadListType.ChargeCompleteResumeMinInterval:
                // The minimum is overridden to 0, giving 0..65535 in whole steps.
                param.CustomAdjustLimits(65535, MinValue: 0);
                break;
            case NumPadListType.BaseAddress:
            case NumPadListType.GroupAddress:
            case NumPadListType.RemoteAddress:
                // The full uint range matches the uint conversion applied to these addresses in
                // IntegrationSetupModelExtension.
                param.Maximum = uint.MaxValue;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.LoAmbientGapCool:
            case NumPadListType.HiAmbientGapHeat:
            case NumPadListType.LoAmbientTemp:
            case NumPadListType.HiAmbientTemp:
            case NumPadListType.ChargeAmbientLoCel:
            case NumPadListType.ChargeAmbientHiCel:
                // Ambient temperatures share the -40..125 range and step of 5 used for cell
                // temperatures, which also fits the sbyte conversion.
                param.Maximum = 125;
                param.Minimum = -40;
                param.Step = 5;
                break;
            case NumPadListType.LoSupplyVolt:
            case NumPadListType.HiSupplyVolt:
            case NumPadListType.ChargeSupplyHiCutout:
            case NumPadListType.ChargeSupplyHiResume:
            case NumPadListType.DischargeSupplyLoCutout:
                // Supply voltages allow 0..65 in 0.5 steps, which is 131 values.
                param.Maximum = 65;
                param.Minimum = 0;
                param.Step = 0.5;
                break;
            case NumPadListType.LoShuntVolt:
            case NumPadListType.HiShuntVolt:
            case NumPadListType.IdleShuntVolt:
            case NumPadListType.ChargeShuntHiCutout:
            case NumPadListType.ChargeShuntHiResume:
            case NumPadListType.ChargeShuntLimitedPower:
            case NumPadListType.DischargeShuntLoCutout:
                // Shunt voltages range 0..1000 in whole steps.
                param.Maximum = 1000;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.ShuntCrateCharge:
            case NumPadListType.ShuntCrateDischg:
                // These rates allow 0..100 in 0.1 steps.
                param.Maximum = 100;
                param.Minimum = 0;
                param.Step = 0.1;
                break;
            case NumPadListType.StopTimerIntervalCool:
            case NumPadListType.StopTimerIntervalHeat:
            case NumPadListType.StartTimerIntervalCool:
            case NumPadListType.StartTimerIntervalHeat:
            case NumPadListType.ChargeDelayStop:
            case NumPadListType.ChargeDelayResume:
                // The cooling, heating and charge delay timers range 0..1000 in whole steps.
                param.Maximum = 1000;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case NumPadListType.ChargeBypassSession:
                // The ceiling 6553 equals the one AdjustScale uses for a scale of 10. With a
                // minimum of 0 and a step of 5, stepping reaches 6550 before passing the ceiling.
                param.CustomAdjustLimits(Convert.ToDouble(6553), 0, 5);
                break;
            case NumPadListType.ChargeScale16Volt:
            case NumPadListType.ChargeScale16Amp:
            case NumPadListType.ChargeScale16Va:
            case NumPadListType.DischargeScale16Volt:
            case NumPadListType.DischargeScale16Amp:
            case NumPadListType.DischargeScale16Va:
                // The scale settings for charge and discharge span 0..65535 in whole steps.
                param.Maximum = ushort.MaxValue;
                param.Minimum = 0;
                param.Step = 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adjust the SCALE limits according to the ComboBox Type
    /// </summary>
    public static void AdjustScale(this NumpadParams param, ushort input)
    {
        // Case order does not affect matching, so the default written first still only catches
        // inputs other than 10 and 100. The ceilings are 65535 divided by the input with the
        // remainder dropped: 6553 × 10 = 65530 and 655 × 100 = 65500 both stay within 65535. An
        // input such as 1 or 1000 gets the full 65535.
        switch (input)
        {
            default:
                param.Maximum = ushort.MaxValue;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case 10:
                param.Maximum = 6553;
                param.Minimum = 0;
                param.Step = 1;
                break;
            case 100:
                param.Maximum = 655;
                param.Minimum = 0;
                param.Step = 1;
                break;
        }
    }

    /// <summary>
    /// Adjust the limits given all 3 inputs
    /// </summary>
    public static void CustomAdjustLimits(this NumpadParams input, double MaxValue = 1000, double MinValue = 1, double Increment = 1)
    {
        // The three values are written as given, so an omitted argument takes its default. For
        // example, CustomAdjustLimits(65535, MinValue: 0) gives 0..65535 with a step of 1.
        input.Maximum = MaxValue;
        input.Minimum = MinValue;
        input.Step = Increment;
    }
}
