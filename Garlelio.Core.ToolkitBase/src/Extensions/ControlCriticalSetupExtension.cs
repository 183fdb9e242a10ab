/*
 * Copies and compares the full set of critical-behavior settings between two
 * IControlCriticalSetupSchema instances, one property at a time. Copy assigns 46 properties from
 * source onto target, ending with SetupVers, so afterwards the target holds the source's values
 * for everything this interface exposes. EqualTo checks 45 of them, which is the same list without
 * SetupVers, and returns true only when none differ. Neither method checks its arguments, so a
 * null target or source throws NullReferenceException at the first property access.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    /// <summary>
    /// Both methods are extension methods, called as target.Copy(source) and
    /// target.EqualTo(source). Copy writes only to the receiver and only reads the argument, so
    /// swapping the two reverses the direction of the copy.
    /// </summary>
    public static class ControlCriticalSetupExtension
    {
        //Battery Critical Behavior
        public static void Copy(this IControlCriticalSetupSchema target, IControlCriticalSetupSchema source)
        {
            // Assignments run in the listed order and nothing is rolled back. If a setter throws
            // part way, the properties above that point already hold source values and the ones
            // below keep their old values.
            target.ControlMode                   = source.ControlMode                   ;
            target.StartTimerInterval            = source.StartTimerInterval            ;
            target.StopTimerInterval             = source.StopTimerInterval             ;
            target.PrechargeTimeInterval         = source.PrechargeTimeInterval         ;
            target.TimeoutManualOverride         = source.TimeoutManualOverride         ;
            target.AutoRecovery                  = source.AutoRecovery                  ;
            target.IgnoreCellsOverdue            = source.IgnoreCellsOverdue            ;
            target.IgnoreShuntOverdue            = source.IgnoreShuntOverdue            ;
            target.MonitorRemoteOverdue          = source.MonitorRemoteOverdue          ;
            target.MonitorRestart                = source.MonitorRestart                ;
            target.RemoteCriticalWakeSleep       = source.RemoteCriticalWakeSleep       ;
            target.SkipStartupPreload            = source.SkipStartupPreload            ;
            target.StopChgDisPriorOff            = source.StopChgDisPriorOff            ;
            // The limit values from CellVoltLo through RecoverShuntDischgLimit are copied as they
            // are. Copy does not check that a Lo value is below its Hi partner, so whatever
            // ordering the source holds reaches the target unchanged.
            target.CellVoltLo                    = source.CellVoltLo                    ;
            target.CellVoltHi                    = source.CellVoltHi                    ;
            target.CellTempLo                    = source.CellTempLo                    ;
            target.CellTempHi                    = source.CellTempHi                    ;
            target.SupplyVoltLo                  = source.SupplyVoltLo                  ;
            target.SupplyVoltHi                  = source.SupplyVoltHi                  ;
            target.AmbientTempLo                 = source.AmbientTempLo                 ;
            target.AmbientTempHi                 = source.AmbientTempHi                 ;
            target.ShuntVoltLo                   = source.ShuntVoltLo                   ;
            target.ShuntVoltHi                   = source.ShuntVoltHi                   ;
            target.ShuntVoltLoIdle               = source.ShuntVoltLoIdle               ;
            // ShuntCrateCharge and ShuntCrateDischg are copied as two separate values, and so is
            // the peak pair that follows; nothing here derives one value from another.
            target.ShuntCrateCharge              = source.ShuntCrateCharge              ;
            target.ShuntCrateDischg              = source.ShuntCrateDischg              ;
            target.ShuntPeakCharge               = source.ShuntPeakCharge               ;
            target.ShuntPeakDischg               = source.ShuntPeakDischg               ;
            target.RecoverSupplyGapVolt          = source.RecoverSupplyGapVolt          ;
            target.RecoverShuntChargeLimit       = source.RecoverShuntChargeLimit       ;
            target.RecoverShuntDischgLimit       = source.RecoverShuntDischgLimit       ;
            // The Monitor* switches are copied separately from the limits that share their names.
            // The target therefore ends with exactly the source's mix of enabled and disabled
            // checks, whatever the limit values are.
            target.MonitorCellVoltHi             = source.MonitorCellVoltHi             ;
            target.MonitorCellVoltLo             = source.MonitorCellVoltLo             ;
            target.MonitorCellTempHi             = source.MonitorCellTempHi             ;
            target.MonitorCellTempLo             = source.MonitorCellTempLo             ;
            target.MonitorSupplyHi               = source.MonitorSupplyHi               ;
            target.MonitorSupplyLo               = source.MonitorSupplyLo               ;
            target.MonitorAmbientHi              = source.MonitorAmbientHi              ;
            target.MonitorAmbientLo              = source.MonitorAmbientLo              ;
            target.MonitorShuntVoltLo            = source.MonitorShuntVoltLo            ;
            target.MonitorShuntVoltHi            = source.MonitorShuntVoltHi            ;
            target.MonitorShuntVoltLoIdle        = source.MonitorShuntVoltLoIdle        ;
            target.MonitorShuntPeakCharge        = source.MonitorShuntPeakCharge        ;
            target.MonitorShuntPeakDischg        = source.MonitorShuntPeakDischg        ;
            target.MonitorShuntSocLo             = source.MonitorShuntSocLo             ;
            // SetupVers is the only property moved here that EqualTo does not compare. A property
            // added to the interface must be added both to this method and to the EqualTo
            // condition, or copying and comparing stop covering the same set.
            target.SetupVers                     = source.SetupVers;
        }
        /// <summary>
        /// The || chain stops at the first true comparison, so the method returns false as soon as
        /// one property differs. For example, a changed ControlMode is found on the first test and
        /// the other 44 properties are never read.
        /// </summary>
        public static bool EqualTo(this IControlCriticalSetupSchema target, IControlCriticalSetupSchema source)
        {
            // rtr starts true and is cleared only by the combined condition. It stays true exactly
            // when all 45 comparisons find equal values, which includes two objects that differ
            // only in SetupVers.
            bool rtr = true;
            if ((target.ControlMode                   != source.ControlMode)       ||
                (target.StartTimerInterval            != source.StartTimerInterval) ||
                (target.StopTimerInterval             != source.StopTimerInterval) ||
                (target.PrechargeTimeInterval         != source.PrechargeTimeInterval) ||
                (target.TimeoutManualOverride         != source.TimeoutManualOverride) ||
                (target.AutoRecovery                  != source.AutoRecovery) ||
                (target.IgnoreCellsOverdue            != source.IgnoreCellsOverdue) ||
                (target.IgnoreShuntOverdue            != source.IgnoreShuntOverdue) ||
                (target.MonitorRemoteOverdue          != source.MonitorRemoteOverdue) ||
                (target.MonitorRestart                != source.MonitorRestart) ||
                (target.RemoteCriticalWakeSleep       != source.RemoteCriticalWakeSleep) ||
                (target.SkipStartupPreload            != source.SkipStartupPreload) ||
                (target.StopChgDisPriorOff            != source.StopChgDisPriorOff) ||
                (target.CellVoltLo                    != source.CellVoltLo) ||
                (target.CellVoltHi                    != source.CellVoltHi) ||
                (target.CellTempLo                    != source.CellTempLo) ||
                (target.CellTempHi                    != source.CellTempHi) ||
                (target.SupplyVoltLo                  != source.SupplyVoltLo) ||
                (target.SupplyVoltHi                  != source.SupplyVoltHi) ||
                (target.AmbientTempLo                 != source.AmbientTempLo) ||
                (target.AmbientTempHi                 != source.AmbientTempHi) ||
                (target.ShuntVoltLo                   != source.ShuntVoltLo) ||
                (target.ShuntVoltHi                   != source.ShuntVoltHi) ||
                (target.ShuntVoltLoIdle               != source.ShuntVoltLoIdle) ||
                (target.ShuntCrateCharge              != source.ShuntCrateCharge) ||
                (target.ShuntCrateDischg              != source.ShuntCrateDischg) ||
                (target.ShuntPeakCharge               != source.ShuntPeakCharge) ||
                (target.ShuntPeakDischg               != source.ShuntPeakDischg) ||
                (target.RecoverSupplyGapVolt          != source.RecoverSupplyGapVolt) ||
                (target.RecoverShuntChargeLimit       != source.RecoverShuntChargeLimit) ||
                (target.RecoverShuntDischgLimit       != source.RecoverShuntDischgLimit) ||
                (target.MonitorCellVoltHi             != source.MonitorCellVoltHi) ||
                (target.MonitorCellVoltLo             != source.MonitorCellVoltLo) ||
                (target.MonitorCellTempHi             != source.MonitorCellTempHi) ||
                (target.MonitorCellTempLo             != source.MonitorCellTempLo) ||
                (target.MonitorSupplyHi               != source.MonitorSupplyHi) ||
                (target.MonitorSupplyLo               != source.MonitorSupplyLo) ||
                (target.MonitorAmbientHi              != source.MonitorAmbientHi) ||
                (target.MonitorAmbientLo              != source.MonitorAmbientLo) ||
                (target.MonitorShuntVoltLo            != source.MonitorShuntVoltLo) ||
                (target.MonitorShuntVoltHi            != source.MonitorShuntVoltHi) ||
                (target.MonitorShuntVoltLoIdle        != source.MonitorShuntVoltLoIdle) ||
                (target.MonitorShuntPeakCharge        != source.MonitorShuntPeakCharge) ||
                (target.MonitorShuntPeakDischg        != source.MonitorShuntPeakDischg) ||
                (target.MonitorShuntSocLo             != source.MonitorShuntSocLo))
            {
                // A single mismatch is enough, and the method gives no indication of which
                // property differed.
                rtr = false;
            }
            return rtr;
        }
    }
}
