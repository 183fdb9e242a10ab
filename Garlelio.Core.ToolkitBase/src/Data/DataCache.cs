/*
 * Keeps one in-memory store of device records and growing lists behind IDataCache. The constructor
 * runs Init to allocate every record and list, then Reset to bring them to their cleared state.
 * Later calls to Reset empty those same objects rather than allocating new ones; CurrentUser is
 * the exception and gets a new object. Some state sits outside that cycle: UserAcceptedWarning,
 * DeviceConnected, DiscoSystem and Subscriptions are left untouched by Reset. Record and list
 * properties have private setters, while DeviceConnected and CurrentUser can be assigned by any
 * caller.
 */
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Garlelio.Core.ToolkitBase.Data;

/// <summary>
/// Holds one copy of every record read from the device plus the lists that grow as items arrive;
/// all properties are non-null after construction because Init runs before Reset.
/// </summary>
public class DataCache : IDataCache
{
    public DataCache()
    {
        // Init must run first: Reset calls Clear on every record and list, which would throw on
        // null references.
        Init();
        // Reset also assigns a new CurrentUser, so the user object created in Init is dropped at
        // once and a fresh cache exposes the one created here.
        Reset();
    }

    /// <summary>
    /// Survives Reset, so the warning is not asked again after a device reconnect.
    /// </summary>
    public bool UserAcceptedWarning { get; private set; }
    /// <summary>
    /// Only Init assigns these record properties and their setters are private. Callers can change
    /// a record's contents, but they can never swap the object for another one.
    /// </summary>
    public SystemSetupSchema SystemSetup { get; private set; }
    public SystemStatusSchema SystemStatus { get; private set; }
    public CellGroupSetupSchema CellGroupSetup { get; private set; }
    public CellGroupStatusSchema CellGroupStatus { get; private set; }
    public ShuntSetupSchema ShuntSetup { get; private set; }
    public ShuntStatusSchema ShuntStatus { get; private set; }
    public ShuntMetricsSchema ShuntMetrics { get; private set; }
    public ExpansionSetupSchema ExpansionSetup { get; private set; }
    public ExpansionStatusSchema ExpansionStatus { get; private set; }
    public CommsChSetupSchema CommsChSetup { get; private set; }
    public TimeSyncSetupSchema TimeSyncSetup { get; private set; }
    public MqttPropSetupSchema MqttPropSetup { get; private set; }
    public MqttTimingSetupSchema MqttTimingSetup { get; private set; }
    public MqttTelemetrySetupSchema MqttTelemetrySetup { get; private set; }
    public ControlCriticalSetupSchema ControlCriticalSetup { get; private set; }
    public ControlCriticalStatusSchema ControlCriticalStatus { get; private set; }
    public ControlRemoteSetupSchema ControlRemoteSetup { get; private set; }
    public ControlRemoteStatusSchema ControlRemoteStatus { get; private set; }
    public ControlChargeSetupSchema ControlChargeSetup { get; private set; }
    public ControlChargeStatusSchema ControlChargeStatus { get; private set; }
    public ControlDischargeSetupSchema ControlDischargeSetup { get; private set; }
    public ControlDischargeStatusSchema ControlDischargeStatus { get; private set; }
    public ControlThermalSetupSchema ControlThermalSetup { get; private set; }
    public ControlThermalStatusSchema ControlThermalStatus { get; private set; }
    public ControlSchedulerSetupSchema ControlSchedulerSetup { get; private set; }
    public ControlStripCycleSetupSchema ControlStripCycleSetup { get; private set; }
    public ControlSocLimitSetupSchema ControlSocLimitSetup { get; private set; }
    public ControlSocLimitStatusSchema ControlSocLimitStatus { get; private set; }
    public CellStatsSchema LiveCellStats { get; private set; }
    public DailySessionSchema DailySession { get; private set; }
    /// <summary>
    /// This single DailySessionHistorySchema record is a separate object from the DailySessions
    /// list, which holds items of the same type. Reset empties both of them.
    /// </summary>
    public DailySessionHistorySchema DailySessionHistory { get; private set; }
    /// <summary>
    /// Likewise, this single record is separate from the QuickSessions list, and both are emptied
    /// by Reset.
    /// </summary>
    public QuickSessionHistorySchema QuickSessionHistory { get; private set; }
    public LifetimeMetricsSchema LifetimeMetrics { get; private set; }
    /// <summary>
    /// Init creates Subscriptions, but Reset never clears it, so whatever it holds carries over
    /// from one reset to the next.
    /// </summary>
    public SubscribeSchema Subscriptions { get; private set; }
    /// <summary>
    /// Shared lists are mutated in place by DataParser; callers holding a reference see additions
    /// and purges without re-reading the property.
    /// </summary>
    public CellNodeStatus CellNodeStatus { get; private set; }
    /// <summary>
    /// These lists start empty and are only ever emptied here. Adding items is left to other code
    /// that holds the cache.
    /// </summary>
    public List<CellNodeItem> CellNodes { get; private set; }
    /// <summary>
    /// DiscoSystem is the one list that Reset does not empty, so its entries remain until some
    /// caller removes them.
    /// </summary>
    public List<DiscoSystemSchema> DiscoSystem { get; private set; }
    public List<QuickSessionHistorySchema> QuickSessions { get; private set; }
    public List<DailySessionHistorySchema> DailySessions { get; private set; }
    public List<WifiNearbyApSchema> WifiNearbyAP { get; private set; }
    public List<RxMsgTypePayloadItemSchema> RxMsgTypePayloads { get; private set; }
    /// <summary>
    /// Each of these holds only the latest item of its kind as a single record, not a list. Reset
    /// empties them together with the setup and status records.
    /// </summary>
    public LiveDisplayStatusSchema RecentHeartbeat { get; private set; }
    public EventLogCriticalSchema RecentLogCritical { get; private set; }
    public EventLogChargeSchema RecentLogCharge { get; private set; }
    public EventLogDischargeSchema RecentLogDischarge { get; private set; }
    /// <summary>
    /// Not touched by Init or Reset, so the connection flag is kept across a cache reset.
    /// </summary>
    public bool DeviceConnected { get; set; }


    /// <summary>
    /// The public setter lets a caller assign a user directly. Any user assigned this way is lost
    /// at the next Reset, which always puts a new object in its place.
    /// </summary>
    public SecureAuthenticationSchema CurrentUser { get; set; }

    /// <summary>
    /// Creates each record and list exactly once; Reset only empties them, so references handed out
    /// earlier stay valid.
    /// </summary>
    private void Init()
    {
        // The order inside Init has no effect, because each line only allocates an object and no
        // step reads another property.
        CellNodes = new List<CellNodeItem>();
        DiscoSystem = new List<DiscoSystemSchema>();
        QuickSessions = new List<QuickSessionHistorySchema>();
        DailySessions = new List<DailySessionHistorySchema>();
        WifiNearbyAP = new List<WifiNearbyApSchema>();
        RxMsgTypePayloads = new List<RxMsgTypePayloadItemSchema>();

        SystemSetup = new SystemSetupSchema();
        SystemStatus = new SystemStatusSchema();
        RecentHeartbeat = new LiveDisplayStatusSchema();
        RecentLogCritical = new EventLogCriticalSchema();
        RecentLogCharge = new EventLogChargeSchema();
        RecentLogDischarge = new EventLogDischargeSchema();
        CellGroupSetup = new CellGroupSetupSchema();
        CellGroupStatus = new CellGroupStatusSchema();
        ShuntSetup = new ShuntSetupSchema();
        ShuntStatus = new ShuntStatusSchema();
        ShuntMetrics = new ShuntMetricsSchema();
        ExpansionSetup = new ExpansionSetupSchema();
        ExpansionStatus = new ExpansionStatusSchema();
        CommsChSetup = new CommsChSetupSchema();
        TimeSyncSetup = new TimeSyncSetupSchema();
        MqttPropSetup = new MqttPropSetupSchema();
        MqttTimingSetup = new MqttTimingSetupSchema();
        MqttTelemetrySetup = new MqttTelemetrySetupSchema();
        ControlCriticalSetup = new ControlCriticalSetupSchema();
        ControlCriticalStatus = new ControlCriticalStatusSchema();
        ControlRemoteSetup = new ControlRemoteSetupSchema();
        ControlRemoteStatus = new ControlRemoteStatusSchema();
        ControlChargeSetup = new ControlChargeSetupSchema();
        ControlChargeStatus = new ControlChargeStatusSchema();
        ControlDischargeSetup = new ControlDischargeSetupSchema();
        ControlDischargeStatus = new ControlDischargeStatusSchema();
        ControlThermalSetup = new ControlThermalSetupSchema();
        ControlThermalStatus = new ControlThermalStatusSchema();
        ControlSchedulerSetup = new ControlSchedulerSetupSchema();
        ControlStripCycleSetup = new ControlStripCycleSetupSchema();
        ControlSocLimitSetup = new ControlSocLimitSetupSchema();
        ControlSocLimitStatus = new ControlSocLimitStatusSchema();
        LiveCellStats = new CellStatsSchema();
        DailySession = new DailySessionSchema();
        LifetimeMetrics = new LifetimeMetricsSchema();
        DailySessionHistory = new DailySessionHistorySchema();
        QuickSessionHistory = new QuickSessionHistorySchema();
        // The type shares its name with the property, so in this class CellNodeStatus refers to
        // the property everywhere except after new.
        CellNodeStatus = new CellNodeStatus();
        Subscriptions = new SubscribeSchema();
        // This instance lasts only until the constructor calls Reset, which replaces it.
        CurrentUser = new SecureAuthenticationSchema();
    }

    /// <summary>
    /// Empties records in place rather than replacing them, keeping bindings and held references
    /// pointing at live objects.
    /// </summary>
    public void Reset()
    {
        // Every record created by Init is cleared here except Subscriptions and CurrentUser. A
        // record added to Init must also get a Clear call here, or its contents will survive
        // resets.
        SystemSetup.Clear();
        SystemStatus.Clear();
        RecentHeartbeat.Clear();
        RecentLogCritical.Clear();
        RecentLogCharge.Clear();
        RecentLogDischarge.Clear();
        CellGroupSetup.Clear();
        CellGroupStatus.Clear();
        ShuntSetup.Clear();
        ShuntStatus.Clear();
        ShuntMetrics.Clear();
        ExpansionSetup.Clear();
        ExpansionStatus.Clear();
        CommsChSetup.Clear();
        TimeSyncSetup.Clear();
        MqttPropSetup.Clear();
        MqttTimingSetup.Clear();
        MqttTelemetrySetup.Clear();
        ControlCriticalSetup.Clear();
        ControlCriticalStatus.Clear();
        ControlRemoteSetup.Clear();
        ControlRemoteStatus.Clear();
        ControlChargeSetup.Clear();
        ControlChargeStatus.Clear();
        ControlDischargeSetup.Clear();
        ControlDischargeStatus.Clear();
        ControlThermalSetup.Clear();
        ControlThermalStatus.Clear();
        ControlSchedulerSetup.Clear();
        ControlStripCycleSetup.Clear();
        ControlSocLimitSetup.Clear();
        ControlSocLimitStatus.Clear();
        LiveCellStats.Clear();
        DailySession.Clear();
        LifetimeMetrics.Clear();
        DailySessionHistory.Clear();
        QuickSessionHistory.Clear();
        CellNodeStatus.Clear();

        // Five of the six lists are emptied. Because the objects are the same, a caller that
        // stored a list reference before the reset now sees it with a count of zero.
        QuickSessions.Clear();
        DailySessions.Clear();
        CellNodes.Clear();
        WifiNearbyAP.Clear();
        RxMsgTypePayloads.Clear();

        // The user is replaced rather than cleared, so any reference to the previous user object
        // keeps its old values.
        CurrentUser = new SecureAuthenticationSchema();
    }

    /// <summary>
    /// This method is the only way to change UserAcceptedWarning. Passing false takes back an
    /// earlier acceptance, and nothing else in this class sets the flag back.
    /// </summary>
    public void SetUserAcceptedWarning(bool value)
    {
        UserAcceptedWarning = value;
    }
}
