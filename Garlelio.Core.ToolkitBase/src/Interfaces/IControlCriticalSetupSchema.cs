/*
 * Critical-control setup: low and high limits for ambient and cell temperature and for cell, shunt
 * and supply voltage, each with its own Monitor switch. It also holds shunt peak and ShuntCrate
 * limits, start, stop, override and precharge timers, recovery settings, and flags.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface IControlCriticalSetupSchema {

    /// <summary>
    /// Temperatures are sbyte, from -128 to 127 in whole units.
    /// </summary>
    sbyte AmbientTempHi { get; set; }

    sbyte AmbientTempLo { get; set; }

    bool AutoRecovery { get; set; }

    sbyte CellTempHi { get; set; }

    sbyte CellTempLo { get; set; }

    decimal CellVoltHi { get; set; }

    decimal CellVoltLo { get; set; }

    ControlModes ControlMode { get; set; }

    /// <summary>
    /// IgnoreCellsOverdue and IgnoreShuntOverdue turn off overdue monitoring, while
    /// MonitorRemoteOverdue turns it on, so the two kinds of flag read in opposite senses.
    /// </summary>
    bool IgnoreCellsOverdue { get; set; }

    bool IgnoreShuntOverdue { get; set; }

    bool MonitorRemoteOverdue { get; set; }

    bool MonitorRestart { get; set; }

    bool RemoteCriticalWakeSleep { get; set; }

    bool SkipStartupPreload { get; set; }

    bool StopChgDisPriorOff { get; set; }

    bool MonitorAmbientHi { get; set; }

    bool MonitorAmbientLo { get; set; }

    bool MonitorCellTempHi { get; set; }

    bool MonitorCellTempLo { get; set; }

    bool MonitorCellVoltHi { get; set; }

    bool MonitorCellVoltLo { get; set; }

    bool MonitorShuntPeakCharge { get; set; }

    bool MonitorShuntPeakDischg { get; set; }

    bool MonitorShuntSocLo { get; set; }

    bool MonitorShuntVoltHi { get; set; }

    bool MonitorShuntVoltLo { get; set; }

    bool MonitorShuntVoltLoIdle { get; set; }

    bool MonitorSupplyHi { get; set; }

    bool MonitorSupplyLo { get; set; }

    decimal ShuntCrateCharge { get; set; }

    decimal ShuntCrateDischg { get; set; }

    decimal ShuntPeakCharge { get; set; }

    decimal ShuntPeakDischg { get; set; }

    decimal ShuntVoltHi { get; set; }

    decimal ShuntVoltLo { get; set; }

    /// <summary>
    /// ShuntVoltLoIdle is a separate low-voltage level from ShuntVoltLo, and MonitorShuntVoltLoIdle
    /// switches it on its own.
    /// </summary>
    decimal ShuntVoltLoIdle { get; set; }

    /// <summary>
    /// All four time intervals in this schema are uint.
    /// </summary>
    uint StartTimerInterval { get; set; }

    uint StopTimerInterval { get; set; }

    decimal SupplyVoltHi { get; set; }

    decimal SupplyVoltLo { get; set; }

    uint TimeoutManualOverride { get; set; }

    uint PrechargeTimeInterval { get; set; }

    /// <summary>
    /// The three Recover values are decimal settings that sit beside AutoRecovery.
    /// </summary>
    decimal RecoverSupplyGapVolt { get; set; }

    decimal RecoverShuntChargeLimit { get; set; }

    decimal RecoverShuntDischgLimit { get; set; }

    ushort SetupVers { get; set; }
}
