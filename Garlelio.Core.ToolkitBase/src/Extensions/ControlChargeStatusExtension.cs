/*
 * Copies a charge-control status snapshot from one IControlChargeStatusSchema to another. It
 * covers the on, limited-power and transition states, the power-rate state, calculated and
 * alternate values, and the has-prefixed condition flags for cell, ambient, supply, shunt, bypass
 * and fluid-flow conditions. Only the target's setters are called. No equality or difference
 * helper exists for status.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlChargeStatusExtension
    {
        /// <summary>
        /// Assigns properties one by one in the order listed: state flags first, then power-rate
        /// values, then the condition flags. A target whose setters react to changes sees them in
        /// that order. A null target or source throws NullReferenceException at the first property
        /// access.
        /// </summary>
        public static void Copy(this IControlChargeStatusSchema target, IControlChargeStatusSchema source)
        {
            target.IsOnState = source.IsOnState;
            target.IsLimPower = source.IsLimPower;
            target.IsTransition = source.IsTransition;

            target.PowerRateState = source.PowerRateState;
            target.PowerRateCalc = source.PowerRateCalc;
            target.AltPowerRateState = source.AltPowerRateState;

            // Every condition flag is copied individually, so the target's full flag set mirrors
            // the source after the call rather than being merged with its earlier flags.
            target.hasCellVoltHi = source.hasCellVoltHi;
            target.hasCellVoltPause = source.hasCellVoltPause;
            target.hasCellVoltLimPower = source.hasCellVoltLimPower;
            target.hasCellTempLo = source.hasCellTempLo;
            target.hasCellTempHi = source.hasCellTempHi;
            target.hasAmbientTempLo = source.hasAmbientTempLo;
            target.hasAmbientTempHi = source.hasAmbientTempHi;
            target.hasSupplyVoltHi = source.hasSupplyVoltHi;
            target.hasSupplyVoltPause = source.hasSupplyVoltPause;
            target.hasShuntVoltHi = source.hasShuntVoltHi;
            target.hasShuntVoltPause = source.hasShuntVoltPause;
            target.hasShuntVoltLimPower = source.hasShuntVoltLimPower;
            target.hasShuntSocHi = source.hasShuntSocHi;
            target.hasShuntSocPause = source.hasShuntSocPause;
            target.hasCellsAboveInitalBypass = source.hasCellsAboveInitalBypass;
            target.hasCellsAboveFinalBypass = source.hasCellsAboveFinalBypass;
            target.hasCellsInBypass = source.hasCellsInBypass;
            target.hasBypassComplete = source.hasBypassComplete;
            target.hasBypassSessionLo = source.hasBypassSessionLo;
            target.hasBypassTempRelief = source.hasBypassTempRelief;
            target.hasFluidFlowActive = source.hasFluidFlowActive;
        }
    }
}
