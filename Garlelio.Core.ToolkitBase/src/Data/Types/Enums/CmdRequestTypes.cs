/*
 * Byte codes naming each kind of request, numbered in bands 0–8, 11–12, 21–26, 31–44, 51–52,
 * 58–61, 65–71, 73 and 75–87, with gaps between the bands.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
/// <summary>
/// Backed by byte, so each code fits one byte; a byte cast to this type that lands in a gap, such
/// as 9 or 20, gives an unnamed value that Enum.IsDefined reports as false.
/// </summary>
public enum CmdRequestTypes : byte
{
    DeviceDiscoInfo = 0,
    SystemDiscoInfo = 1,
    StatusRapidInfo = 2,
    StatusFastInfo = 3,
    StatusSlowInfo = 4,
    ControlLogicStatusInfo = 5,
    RemoteStatusInfo = 6,
    DailySessionInfo = 7,
    StatusCommsInfo = 8,
    CellsStatusInfo = 11,
    CellsFullInfo = 12,
    SystemSetupInfo = 21,
    CellGroupSetupInfo = 22,
    ShuntSetupInfo = 23,
    ExpansionSetupInfo = 24,
    CommsChSetupInfo = 25,
    TimeSyncSetupInfo = 26,
    CriticalSetupInfo = 31,
    ChargeSetupInfo = 32,
    DischgSetupInfo = 33,
    ThermalSetupInfo = 34,
    RemoteSetupInfo = 35,
    SchedulerASetupInfo = 36,
    StripCycleSetupInfo = 37,
    SchedulerBSetupInfo = 38,
    SocLimitSetupInfo = 39,
    MiscSetupInfo = 40,
    ShuntMetric = 41,
    LifetimeMetricA = 42,
    SessionMetric = 43,
    LifetimeMetricB = 44,
    HistoryDaily = 51,
    HistoryQuick = 52,
    MqTelem_Password = 58,
    MqTelem_General = 59,
    MqTelem_ID = 60,
    LiveDisplayInfo = 61,
    WifiRadioStatus = 65,
    WifiNearbyList = 66,
    MqttProp_Password = 67,
    MqttProp_General = 68,
    MqttProp_ID = 69,
    MqttProp_Timing = 70,
    MqttProp_CloudKey = 71,
    /// <summary>
    /// The Poller_ codes skip 74.
    /// </summary>
    Poller_MultiBundle = 73,
    Poller_FullCache = 75,
    Poller_SetupAll = 76,
    Poller_StatusAll = 77,
    Poller_CellStatus = 78,
    Poller_CellFull = 79,
    Poller_CellBypass = 80,
    Poller_MqttProp = 81,
    Poller_Stats = 82,
    Poller_Late = 83,
    Poller_Metrics = 84,
    Poller_StatsAndCell = 85,
    Poller_CellConfig = 86,
    Poller_CellComms = 87,
}
