/*
 * Charge-control setup. Each Monitor flag enables one check (ambient and cell temperature, cell
 * voltage, shunt Soc and voltage, supply voltage). Each check has a Hi threshold and, where one is
 * declared, a Resume or LimPower level. The Allow flags, bypass amps and voltages, and the start
 * and stop timers set bypass and switching behaviour.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface IControlChargeSetupSchema {

    bool AllowBypassComplete { get; set; }

    bool AllowBypassLimPower { get; set; }

    bool AllowLimPowerStage { get; set; }

    bool AllowBypassSession { get; set; }

    bool AllowBypassCellVolt { get; set; }

    bool PauseWhenCriticalOff { get; set; }

    bool IgnoreBypassRelief { get; set; }

    bool RemoteAmpOffUseNonZero { get; set; }

    bool RemoteAmpOffUseNormal { get; set; }

    bool RemoteVoltUseDynamic { get; set; }

    /// <summary>
    /// Temperatures are sbyte, so each lies between -128 and 127 in whole units.
    /// </summary>
    sbyte AmbientTempHi { get; set; }

    sbyte AmbientTempLo { get; set; }

    sbyte CellTempHi { get; set; }

    sbyte CellTempLo { get; set; }

    /// <summary>
    /// CellVoltHi, CellVoltLimPower and CellVoltResume are the levels of one check, and the
    /// interface does not enforce any order among them.
    /// </summary>
    decimal CellVoltHi { get; set; }

    decimal CellVoltLimPower { get; set; }

    decimal CellVoltResume { get; set; }

    ControlChargeModes ControlMode { get; set; }

    decimal FinalBypassAmp { get; set; }

    decimal InitalBypassAmp { get; set; }

    decimal InitalBypassVolt { get; set; }

    decimal BypassSessionLo { get; set; }

    decimal CompleteResumeCellVolt { get; set; }

    decimal CompleteResumeShuntSoc { get; set; }

    /// <summary>
    /// A signed short, unlike the uint timers, so it can hold values down to -32768.
    /// </summary>
    short CompleteResumeMinInterval { get; set; }

    bool MonitorAmbientHi { get; set; }

    bool MonitorAmbientLo { get; set; }

    bool MonitorCellTempHi { get; set; }

    bool MonitorCellTempLo { get; set; }

    bool MonitorCellVoltHi { get; set; }

    bool MonitorShuntSocHi { get; set; }

    bool MonitorShuntVoltHi { get; set; }

    bool MonitorSupplyHi { get; set; }

    decimal ShuntSocHi { get; set; }

    decimal ShuntSocResume { get; set; }

    decimal ShuntVoltHi { get; set; }

    decimal ShuntVoltLimPower { get; set; }

    decimal ShuntVoltResume { get; set; }

    /// <summary>
    /// Timer intervals are uint, so they cannot be negative.
    /// </summary>
    uint StartTimerInterval { get; set; }

    uint StopTimerInterval { get; set; }

    decimal SupplyVoltHi { get; set; }

    decimal SupplyVoltResume { get; set; }

    ushort SetupVers { get; set; }

}
