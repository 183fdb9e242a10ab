/*
 * Copies one lifetime-metrics record into another and tests two records for equality, both through
 * the ILifetimeMetricsSchema interface, so any implementation can act as source or target. Copy
 * writes every listed counter and timestamp, plus StartupTime and SetupVers. EqualTo checks the
 * counters, the timestamps, FirstSyncTime and BypassOutcome, but not StartupTime or SetupVers, so
 * two records that differ only in those two compare equal. Both methods go through the same fields
 * in the same order, so a property added to the interface needs a line in each.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using Garlelio.Core.ToolkitBase.Interfaces;

    public static class LifetimeMetricsExtension
    {
        /// <summary>
        /// Assigns each property of source to the matching property of target, one line per
        /// property, so target's values change but target itself is the same object. Both arguments
        /// must be non-null, because the first property access on a null one throws
        /// NullReferenceException. A property that exists on ILifetimeMetricsSchema but is not
        /// listed here keeps target's old value.
        /// </summary>
        public static void Copy(this ILifetimeMetricsSchema target, ILifetimeMetricsSchema source)
        {
            // FirstSyncTime and StartupTime are copied together, but only FirstSyncTime is read by
            // EqualTo.
            target.FirstSyncTime = source.FirstSyncTime;
            target.StartupTime = source.StartupTime;
            // The Count_ values come first, then the RecentTime_ values; by name, most counters
            // have on and off times further down, such as Count_ChargeOn with RecentTime_ChargeOn
            // and RecentTime_ChargeOff.
            target.Count_Startup = source.Count_Startup;
            target.Count_CriticalBattOk = source.Count_CriticalBattOk;
            target.Count_ChargeOn = source.Count_ChargeOn;
            target.Count_ChargeLimp = source.Count_ChargeLimp;
            target.Count_DischgOn = source.Count_DischgOn;
            target.Count_DischgLimp = source.Count_DischgLimp;
            target.Count_AltChargeOn = source.Count_AltChargeOn;
            target.Count_AltDischgOn = source.Count_AltDischgOn;
            target.Count_HeatOn = source.Count_HeatOn;
            target.Count_CoolOn = source.Count_CoolOn;
            target.Count_DailySession = source.Count_DailySession;
            target.RecentTime_CriticalOn = source.RecentTime_CriticalOn;
            target.RecentTime_CriticalOff = source.RecentTime_CriticalOff;
            target.RecentTime_ChargeOn = source.RecentTime_ChargeOn;
            target.RecentTime_ChargeOff = source.RecentTime_ChargeOff;
            target.RecentTime_ChargeLimp = source.RecentTime_ChargeLimp;
            target.RecentTime_DischgOn = source.RecentTime_DischgOn;
            target.RecentTime_DischgOff = source.RecentTime_DischgOff;
            target.RecentTime_DischgLimp = source.RecentTime_DischgLimp;
            target.RecentTime_AltChargeOn = source.RecentTime_AltChargeOn;
            target.RecentTime_AltChargeOff = source.RecentTime_AltChargeOff;
            target.RecentTime_AltDischgOn = source.RecentTime_AltDischgOn;
            target.RecentTime_AltDischgOff = source.RecentTime_AltDischgOff;
            target.RecentTime_HeatOn = source.RecentTime_HeatOn;
            target.RecentTime_HeatOff = source.RecentTime_HeatOff;
            target.RecentTime_CoolOn = source.RecentTime_CoolOn;
            target.RecentTime_CoolOff = source.RecentTime_CoolOff;
            target.RecentTime_BypassInitial = source.RecentTime_BypassInitial;
            target.RecentTime_BypassComplete = source.RecentTime_BypassComplete;
            target.RecentTime_BypassTest = source.RecentTime_BypassTest;
            // BypassOutcome sits among the bypass timestamps and is copied and compared in the
            // same position.
            target.BypassOutcome = source.BypassOutcome;
            target.RecentTime_WizardSetup = source.RecentTime_WizardSetup;
            target.RecentTime_BypassExtra = source.RecentTime_BypassExtra;
            // The four SoC limit groups repeat one pattern: a count, an on time and an off time,
            // for limits 1 to 4.
            target.Count_SocLimit1On = source.Count_SocLimit1On;
            target.RecentTime_SocLimit1On = source.RecentTime_SocLimit1On;
            target.RecentTime_SocLimit1Off = source.RecentTime_SocLimit1Off;
            target.Count_SocLimit2On = source.Count_SocLimit2On;
            target.RecentTime_SocLimit2On = source.RecentTime_SocLimit2On;
            target.RecentTime_SocLimit2Off = source.RecentTime_SocLimit2Off;
            target.Count_SocLimit3On = source.Count_SocLimit3On;
            target.RecentTime_SocLimit3On = source.RecentTime_SocLimit3On;
            target.RecentTime_SocLimit3Off = source.RecentTime_SocLimit3Off;
            target.Count_SocLimit4On = source.Count_SocLimit4On;
            target.RecentTime_SocLimit4On = source.RecentTime_SocLimit4On;
            target.RecentTime_SocLimit4Off = source.RecentTime_SocLimit4Off;

            // SetupVers is copied so target carries the source's version, but EqualTo never reads
            // it, so a change in version alone does not make the records unequal.
            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns false at the first property that differs and true only when every compared
        /// property matches. It reads FirstSyncTime, every Count_ value, every RecentTime_ value
        /// and BypassOutcome, but skips StartupTime and SetupVers. For example, a target with
        /// Count_HeatOn 5 against a source with Count_HeatOn 6 returns false at that check, and no
        /// later property is read.
        /// </summary>
        public static bool EqualTo(this ILifetimeMetricsSchema target, ILifetimeMetricsSchema source)
        {
            // The order of the checks only changes how early a mismatch ends the method, not the
            // result.
            if (target.FirstSyncTime != source.FirstSyncTime) { return false; }
            if (target.Count_Startup != source.Count_Startup) { return false; }
            if (target.Count_CriticalBattOk != source.Count_CriticalBattOk) { return false; }
            if (target.Count_ChargeOn != source.Count_ChargeOn) { return false; }
            if (target.Count_ChargeLimp != source.Count_ChargeLimp) { return false; }
            if (target.Count_DischgOn != source.Count_DischgOn) { return false; }
            if (target.Count_DischgLimp != source.Count_DischgLimp) { return false; }
            if (target.Count_AltChargeOn != source.Count_AltChargeOn) { return false; }
            if (target.Count_AltDischgOn != source.Count_AltDischgOn) { return false; }
            if (target.Count_HeatOn != source.Count_HeatOn) { return false; }
            if (target.Count_CoolOn != source.Count_CoolOn) { return false; }
            if (target.Count_DailySession != source.Count_DailySession) { return false; }
            if (target.RecentTime_CriticalOn != source.RecentTime_CriticalOn) { return false; }
            if (target.RecentTime_CriticalOff != source.RecentTime_CriticalOff) { return false; }
            if (target.RecentTime_ChargeOn != source.RecentTime_ChargeOn) { return false; }
            if (target.RecentTime_ChargeOff != source.RecentTime_ChargeOff) { return false; }
            if (target.RecentTime_ChargeLimp != source.RecentTime_ChargeLimp) { return false; }
            if (target.RecentTime_DischgOn != source.RecentTime_DischgOn) { return false; }
            if (target.RecentTime_DischgOff != source.RecentTime_DischgOff) { return false; }
            if (target.RecentTime_DischgLimp != source.RecentTime_DischgLimp) { return false; }
            if (target.RecentTime_AltChargeOn != source.RecentTime_AltChargeOn) { return false; }
            if (target.RecentTime_AltChargeOff != source.RecentTime_AltChargeOff) { return false; }
            if (target.RecentTime_AltDischgOn != source.RecentTime_AltDischgOn) { return false; }
            if (target.RecentTime_AltDischgOff != source.RecentTime_AltDischgOff) { return false; }
            if (target.RecentTime_HeatOn != source.RecentTime_HeatOn) { return false; }
            if (target.RecentTime_HeatOff != source.RecentTime_HeatOff) { return false; }
            if (target.RecentTime_CoolOn != source.RecentTime_CoolOn) { return false; }
            if (target.RecentTime_CoolOff != source.RecentTime_CoolOff) { return false; }
            if (target.RecentTime_BypassInitial != source.RecentTime_BypassInitial) { return false; }
            if (target.RecentTime_BypassComplete != source.RecentTime_BypassComplete) { return false; }
            if (target.RecentTime_BypassTest != source.RecentTime_BypassTest) { return false; }
            if (target.BypassOutcome != source.BypassOutcome) { return false; }
            if (target.RecentTime_WizardSetup != source.RecentTime_WizardSetup) { return false; }
            if (target.RecentTime_BypassExtra != source.RecentTime_BypassExtra) { return false; }
            if (target.Count_SocLimit1On != source.Count_SocLimit1On) { return false; }
            if (target.RecentTime_SocLimit1On != source.RecentTime_SocLimit1On) { return false; }
            if (target.RecentTime_SocLimit1Off != source.RecentTime_SocLimit1Off) { return false; }
            if (target.Count_SocLimit2On != source.Count_SocLimit2On) { return false; }
            if (target.RecentTime_SocLimit2On != source.RecentTime_SocLimit2On) { return false; }
            if (target.RecentTime_SocLimit2Off != source.RecentTime_SocLimit2Off) { return false; }
            if (target.Count_SocLimit3On != source.Count_SocLimit3On) { return false; }
            if (target.RecentTime_SocLimit3On != source.RecentTime_SocLimit3On) { return false; }
            if (target.RecentTime_SocLimit3Off != source.RecentTime_SocLimit3Off) { return false; }
            if (target.Count_SocLimit4On != source.Count_SocLimit4On) { return false; }
            if (target.RecentTime_SocLimit4On != source.RecentTime_SocLimit4On) { return false; }
            if (target.RecentTime_SocLimit4Off != source.RecentTime_SocLimit4Off) { return false; }

            // Reached only when all the listed checks found equal values.
            return true;
        }
    }
}
