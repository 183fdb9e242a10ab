/*
 * Live charge-control state: on, limited-power and transition flags, three PlcPowerRates values
 * (the state, the calculated rate and an alternate state), and one has flag per condition named
 * after the checks in the charge setup.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface IControlChargeStatusSchema {
    bool IsOnState { get; set; }
    bool IsLimPower { get; set; }
    bool IsTransition { get; set; }
    PlcPowerRates PowerRateState { get; set; }
    PlcPowerRates PowerRateCalc { get; set; }
    PlcPowerRates AltPowerRateState { get; set; }
    /// <summary>
    /// The has flags begin in lower case, unlike the rest, and anything binding to them by name
    /// must use that case.
    /// </summary>
    bool hasCellVoltHi { get; set; }
    bool hasCellVoltPause { get; set; }
    bool hasCellVoltLimPower { get; set; }
    bool hasCellTempLo { get; set; }
    bool hasCellTempHi { get; set; }
    bool hasAmbientTempLo { get; set; }
    bool hasAmbientTempHi { get; set; }
    bool hasSupplyVoltHi { get; set; }
    bool hasSupplyVoltPause { get; set; }
    bool hasShuntVoltHi { get; set; }
    bool hasShuntVoltPause { get; set; }
    bool hasShuntVoltLimPower { get; set; }
    bool hasShuntSocHi { get; set; }
    bool hasShuntSocPause { get; set; }
    bool hasCellsAboveInitalBypass { get; set; }
    bool hasCellsAboveFinalBypass { get; set; }
    bool hasCellsInBypass { get; set; }
    bool hasBypassComplete { get; set; }
    bool hasBypassSessionLo { get; set; }
    bool hasBypassTempRelief { get; set; }
    bool hasFluidFlowActive { get; set; }
}
