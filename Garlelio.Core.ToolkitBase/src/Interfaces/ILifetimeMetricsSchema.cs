using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    /// <summary>
    /// Contract for lifetime counters and the most recent time of each tracked event.
    /// </summary>
    public interface ILifetimeMetricsSchema
    {
        BypassTestOutcomes BypassOutcome { get; set; } //!< (uint8_t) STATUS_C: Takes on value of Value.LastBypassResult.

        /// <summary>
        /// Counters are uint to match the device's uint32_t fields; the daily session count is
        /// ushort to match uint16_t.
        /// </summary>
        uint Count_ChargeLimp { get; set; } //!< (uint32_t) STATUS_C: Incremental count of charge into LimPower.
        uint Count_ChargeOn { get; set; } //!< (uint32_t) STATUS_C: Incremental count of charge setting On.
        uint Count_CoolOn { get; set; } //!< (uint32_t) STATUS_C: Incremental count of BMS cooling On.
        uint Count_CriticalBattOk { get; set; } //!< (uint32_t) STATUS_C: Incremental count of recovery to operational mode.

        /// <summary>
        /// Counts days with activity, not sessions, and is the only 16-bit counter here.
        /// </summary>
        ushort Count_DailySession { get; set; } //!< (uint16_t) STATUS_C: Incremented on 1st activity for each day.

        uint Count_DischgLimp { get; set; } //!< (uint32_t) STATUS_C: Incremental count of discharge going into LimPower.
        uint Count_DischgOn { get; set; } //!< (uint32_t) STATUS_C: Incremental count of discharge setting On.

        uint Count_AltChargeOn { get; set; } //!< (uint32_t) STATUS_C: Alt powerrate setting On for charge current limit.
        uint Count_AltDischgOn { get; set; } //!< (uint32_t) STATUS_C: Alt powerrate setting On for discharge current limit.

        uint Count_HeatOn { get; set; } //!< (uint32_t) STATUS_C: Incremental count of BMS heating On.
        uint Count_Startup { get; set; } //!< (uint32_t) STATUS_C: Incremental count of restart (e.g, power-cycle, reset or OTA update).

        uint Count_SocLimit1On { get; set; } //!< (uint32_t) STATUS_C: Incremental count of SocLimit 1 On state.
        uint Count_SocLimit2On { get; set; } //!< (uint32_t) STATUS_C: Incremental count of SocLimit 2 On state.
        uint Count_SocLimit3On { get; set; } //!< (uint32_t) STATUS_C: Incremental count of SocLimit 3 On state.
        uint Count_SocLimit4On { get; set; } //!< (uint32_t) STATUS_C: Incremental count of SocLimit 4 On state.

        /// <summary>
        /// FirstSyncTime has no matching counter and no comment giving its meaning, unlike the
        /// RecentTime members.
        /// </summary>
        DateTime FirstSyncTime { get; set; }

        DateTime RecentTime_BypassComplete { get; set; } //!< (DateTime) Recent time for completion bypass task flagged by updated parameter(s).
        DateTime RecentTime_BypassExtra { get; set; } //!< (DateTime) Recent time for extra bypass task flagged by updated parameter(s).
        DateTime RecentTime_BypassInitial { get; set; } //!< (DateTime) Recent time for inital bypass task flagged by updated parameter(s).
        DateTime RecentTime_BypassTest { get; set; } //!< (DateTime) Recent time for commencement of bypass test by count set(s).

        /// <summary>
        /// On and Off times are stored separately, so comparing each pair shows whether the event
        /// is still active.
        /// </summary>
        DateTime RecentTime_ChargeLimp { get; set; } //!< (DateTime) Recent time when charge going into LimPower.
        DateTime RecentTime_ChargeOff { get; set; } //!< (DateTime) Recent time when charge demanded off.
        DateTime RecentTime_ChargeOn { get; set; } //!< (DateTime) Recent time when charge demanded on.

        DateTime RecentTime_CoolOff { get; set; } //!< (DateTime) Recent time when BMS cooling went off.
        DateTime RecentTime_CoolOn { get; set; } //!< (DateTime) Recent time when BMS cooling came on.

        DateTime RecentTime_CriticalOff { get; set; } //!< (DateTime) Recent time when battery OK state went off.
        DateTime RecentTime_CriticalOn { get; set; } //!< (DateTime) Recent time when battery OK state came On from HiLo in operation.

        DateTime RecentTime_DischgLimp { get; set; } //!< (DateTime) Recent time when discharge going into LimPower.
        DateTime RecentTime_DischgOff { get; set; } //!< (DateTime) Recent time when discharge demanded off.
        DateTime RecentTime_DischgOn { get; set; } //!< (DateTime) Recent time when discharge demanded on.

        DateTime RecentTime_AltChargeOn { get; set; } //!< (DateTime) Recent time when Alt charge power rate set on.
        DateTime RecentTime_AltChargeOff { get; set; } //!< (DateTime) Recent time when Alt charge power rate set off.
        DateTime RecentTime_AltDischgOn { get; set; } //!< (DateTime) Recent time when Alt discharge power rate set on.
        DateTime RecentTime_AltDischgOff { get; set; } //!< (DateTime) Recent time when Alt discharge power rate set off.

        DateTime RecentTime_HeatOff { get; set; } //!< (DateTime) Recent time when BMS heating went off.
        DateTime RecentTime_HeatOn { get; set; } //!< (DateTime) Recent time when BMS heating came on.

        /// <summary>
        /// Setup wizard completion has a time but no counter.
        /// </summary>
        DateTime RecentTime_WizardSetup { get; set; } //!< (DateTime) Recent time setup wizard was completed/closed.

        DateTime RecentTime_SocLimit1On { get; set; } //!< (DateTime) Recent time when SocLimit 1 On state came on.
        DateTime RecentTime_SocLimit1Off { get; set; } //!< (DateTime) Recent time when SocLimit 1 On state went off.
        DateTime RecentTime_SocLimit2On { get; set; } //!< (DateTime) Recent time when SocLimit 2 On state came on.
        DateTime RecentTime_SocLimit2Off { get; set; } //!< (DateTime) Recent time when SocLimit 2 On state went off.
        DateTime RecentTime_SocLimit3On { get; set; } //!< (DateTime) Recent time when SocLimit 3 On state came on.
        DateTime RecentTime_SocLimit3Off { get; set; } //!< (DateTime) Recent time when SocLimit 3 On state went off.
        DateTime RecentTime_SocLimit4On { get; set; } //!< (DateTime) Recent time when SocLimit 4 On state came on.
        DateTime RecentTime_SocLimit4Off { get; set; } //!< (DateTime) Recent time when SocLimit 4 On state went off.

        /// <summary>
        /// StartupTime pairs with Count_Startup and moves forward on every restart.
        /// </summary>
        DateTime StartupTime { get; set; } //!< (DateTime) Most recent start-up time (e.g, power-cycle, reset or OTA update).

        /// <summary>
        /// Changing any member type or order here must be matched by the device field it mirrors.
        /// </summary>
        ushort SetupVers { get; set; } //!< (uint16_t) Version number of this setup.
    }
}
