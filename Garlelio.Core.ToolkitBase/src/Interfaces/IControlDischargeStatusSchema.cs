/*
 * Holds settable discharge status: three Is- flags, three PlcPowerRates values, and has- flags
 * grouped by cell, ambient, supply, shunt volt and shunt Soc readings. No logic is declared, so
 * every value is whatever its writer last stored.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlDischargeStatusSchema
    {
        bool IsOnState { get; set; }
        bool IsLimPower { get; set; }
        bool IsTransition { get; set; }

        /// <summary>
        /// PowerRateState and PowerRateCalc are distinct properties of the same type, so an
        /// implementer can hold two different PlcPowerRates values at once and callers can compare
        /// them.
        /// </summary>
        PlcPowerRates PowerRateState { get; set; }
        PlcPowerRates PowerRateCalc { get; set; }
        PlcPowerRates AltPowerRateState { get; set; }

        bool hasCellVoltLo { get; set; }
        bool hasCellVoltPause { get; set; }
        bool hasCellVoltLimPower { get; set; }

        bool hasCellTempLo { get; set; }
        bool hasCellTempHi { get; set; }

        bool hasAmbientTempLo { get; set; }
        bool hasAmbientTempHi { get; set; }

        bool hasSupplyVoltLo { get; set; }
        bool hasSupplyVoltPause { get; set; }

        bool hasShuntVoltLo { get; set; }
        bool hasShuntVoltPause { get; set; }
        bool hasShuntVoltLimPower { get; set; }

        bool hasShuntSocLo { get; set; }
        bool hasShuntSocPause { get; set; }

    }
}
