/*
 * Declares a central store of device data whose members are mostly get-only schema objects and
 * lists, so callers work with the instances it exposes rather than replacing them. Only
 * DeviceConnected and CurrentUser can be assigned directly. UserAcceptedWarning is read-only here
 * and changes through SetUserAcceptedWarning. Reset takes no arguments and returns nothing, and
 * what it clears is up to each implementer.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using System.Collections.Generic;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IDataCache
    {
        /// <summary>
        /// Because this property is get-only and paired with SetUserAcceptedWarning, every write to
        /// it through this interface goes through that method, and direct assignment does not
        /// compile.
        /// </summary>
        bool UserAcceptedWarning { get; }
        bool DeviceConnected { get; set; }

        SecureAuthenticationSchema CurrentUser { get; set; }

        /// <summary>
        /// Setup and status objects come in pairs for each area, and each is exposed as a concrete
        /// schema class rather than an interface. Implementers must therefore return exactly these
        /// types.
        /// </summary>
        SystemSetupSchema SystemSetup { get; }
        SystemStatusSchema SystemStatus { get; }

        CellGroupSetupSchema CellGroupSetup { get; }
        CellGroupStatusSchema CellGroupStatus { get; }

        ShuntSetupSchema ShuntSetup { get; }
        ShuntStatusSchema ShuntStatus { get; }
        ShuntMetricsSchema ShuntMetrics { get; }

        ExpansionSetupSchema ExpansionSetup { get; }
        ExpansionStatusSchema ExpansionStatus { get; }

        CommsChSetupSchema CommsChSetup { get; }
        TimeSyncSetupSchema TimeSyncSetup { get; }
        MqttPropSetupSchema MqttPropSetup { get; }
        MqttTimingSetupSchema MqttTimingSetup { get; }
        MqttTelemetrySetupSchema MqttTelemetrySetup { get; }

        ControlCriticalSetupSchema ControlCriticalSetup { get; }
        ControlCriticalStatusSchema ControlCriticalStatus { get; }
        ControlRemoteSetupSchema ControlRemoteSetup { get; }
        ControlRemoteStatusSchema ControlRemoteStatus { get; }
        ControlChargeSetupSchema ControlChargeSetup { get; }
        ControlChargeStatusSchema ControlChargeStatus { get; }
        ControlDischargeSetupSchema ControlDischargeSetup { get; }
        ControlDischargeStatusSchema ControlDischargeStatus { get; }
        ControlThermalSetupSchema ControlThermalSetup { get; }
        ControlThermalStatusSchema ControlThermalStatus { get; }
        ControlSchedulerSetupSchema ControlSchedulerSetup { get; }
        ControlStripCycleSetupSchema ControlStripCycleSetup { get; }
        ControlSocLimitSetupSchema ControlSocLimitSetup { get; }
        ControlSocLimitStatusSchema ControlSocLimitStatus { get; }

        CellStatsSchema LiveCellStats { get; }

        DailySessionSchema DailySession { get; }
        DailySessionHistorySchema DailySessionHistory { get; }
        QuickSessionHistorySchema QuickSessionHistory { get; }

        LifetimeMetricsSchema LifetimeMetrics { get; }

        SubscribeSchema Subscriptions { get; }

        /// <summary>
        /// The List properties are get-only, which stops the list instance from being swapped but
        /// still allows items to be added, removed or cleared, since List&lt;T&gt; itself is
        /// mutable.
        /// </summary>
        CellNodeStatus CellNodeStatus { get; }
        List<CellNodeItem> CellNodes { get; }
        List<DiscoSystemSchema> DiscoSystem { get; }
        /// <summary>
        /// QuickSessions and DailySessions hold many records of the same types that
        /// QuickSessionHistory and DailySessionHistory above expose as single instances.
        /// </summary>
        List<QuickSessionHistorySchema> QuickSessions { get; }
        List<DailySessionHistorySchema> DailySessions { get; }
        List<WifiNearbyApSchema> WifiNearbyAP { get; }

        List<RxMsgTypePayloadItemSchema> RxMsgTypePayloads { get; }
        LiveDisplayStatusSchema RecentHeartbeat { get; }

        EventLogCriticalSchema RecentLogCritical { get; }
        EventLogChargeSchema RecentLogCharge { get; }
        EventLogDischargeSchema RecentLogDischarge { get; }

        void Reset();
        void SetUserAcceptedWarning(bool value);
    }
}
