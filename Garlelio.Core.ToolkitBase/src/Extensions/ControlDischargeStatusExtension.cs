/*
 * Copies the twenty discharge status values from one IControlDischargeStatusSchema to another.
 * These are the on, limited-power and transition flags, the three power-rate values, and fourteen
 * has* condition flags. There is no matching EqualTo, so this class only overwrites a status
 * snapshot.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlDischargeStatusExtension
    {
        public static void Copy(this IControlDischargeStatusSchema target, IControlDischargeStatusSchema source)
        {
            target.IsOnState = source.IsOnState;
            target.IsLimPower = source.IsLimPower;
            target.IsTransition = source.IsTransition;
            target.PowerRateState = source.PowerRateState;
            target.PowerRateCalc = source.PowerRateCalc;
            target.AltPowerRateState = source.AltPowerRateState;

            // The has* flags are copied one by one and none is derived from another here, so the
            // target can hold any combination the source holds.
            target.hasCellVoltLo = source.hasCellVoltLo;
            target.hasCellVoltPause = source.hasCellVoltPause;
            target.hasCellVoltLimPower = source.hasCellVoltLimPower;
            target.hasCellTempLo = source.hasCellTempLo;
            target.hasCellTempHi = source.hasCellTempHi;
            target.hasAmbientTempLo = source.hasAmbientTempLo;
            target.hasAmbientTempHi = source.hasAmbientTempHi;
            target.hasSupplyVoltLo = source.hasSupplyVoltLo;
            target.hasSupplyVoltPause = source.hasSupplyVoltPause;
            target.hasShuntVoltLo = source.hasShuntVoltLo;
            target.hasShuntVoltPause = source.hasShuntVoltPause;
            target.hasShuntVoltLimPower = source.hasShuntVoltLimPower;
            target.hasShuntSocLo = source.hasShuntSocLo;
            target.hasShuntSocPause = source.hasShuntSocPause;
        }
    }
}
