/*
 * A ReactiveUI model that turns a device data cache, a connection broker and per-connection
 * message statistics into bindable display values. The first Map copies setup receive times, setup
 * versions, status-reported versions and counters, traffic statistics and timing values into
 * string or DateTime properties. It then calls the second Map, which refreshes only three status
 * fields, so that overload can also run on its own from a status schema alone. Every property
 * writes through RaiseAndSetIfChanged, so bound views are notified only for values that actually
 * changed.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using ReactiveUI;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Extensions;

namespace Garlelio.Data.Models;

/// <summary>
/// Holds its state only as text and dates for display. Nothing here parses these values back into
/// numbers or validates them, so the source schemas remain the real data.
/// </summary>
public class DataCacheModel : ReactiveObject
{
    /// <summary>
    /// Every setter uses RaiseAndSetIfChanged: it stores the value in the backing field and raises
    /// PropertyChanged only when the new value differs. For example, if Map assigns "5" to a
    /// property that already holds "5", no notification fires.
    /// </summary>
    public string OperatingState { get => _operatingState; set => this.RaiseAndSetIfChanged(ref _operatingState, value); }
    public string SwitchCounter { get => _switchCounter; set => this.RaiseAndSetIfChanged(ref _switchCounter, value); }
    public string PollRxToken { get => _pollRxToken; set => this.RaiseAndSetIfChanged(ref _pollRxToken, value); }
    public string PollTxToken { get => _pollTxToken; set => this.RaiseAndSetIfChanged(ref _pollTxToken, value); }
    public string BroadcastState { get => _broadcastState; set => this.RaiseAndSetIfChanged(ref _broadcastState, value); }
    public string Watchdog05SecTicks { get => _watchdog05SecTicks; set => this.RaiseAndSetIfChanged(ref _watchdog05SecTicks, value); }
    public string Watchdog10SecTicks { get => _watchdog10SecTicks; set => this.RaiseAndSetIfChanged(ref _watchdog10SecTicks, value); }
    public string Watchdog30SecTicks { get => _watchdog30SecTicks; set => this.RaiseAndSetIfChanged(ref _watchdog30SecTicks, value); }
    /// <summary>
    /// The *SetupRx properties hold each setup block's CollectRxTime after the LoadDate extension
    /// has converted it to text. The first Map is the only place in this class that writes them.
    /// </summary>
    public string SystemSetupRx { get => _systemSetupRx; set => this.RaiseAndSetIfChanged(ref _systemSetupRx, value); }
    public string CellGroupSetupRx { get => _cellGroupSetupRx; set => this.RaiseAndSetIfChanged(ref _cellGroupSetupRx, value); }
    /// <summary>
    /// This property is backed by the field _shunSetupRx. Any rename of one must keep the get and
    /// set pointing at the same field.
    /// </summary>
    public string ShuntSetupRx { get => _shunSetupRx; set => this.RaiseAndSetIfChanged(ref _shunSetupRx, value); }
    public string ExpansionSetupRx { get => _expansionSetupRx; set => this.RaiseAndSetIfChanged(ref _expansionSetupRx, value); }
    public string CommsChSetupRx { get => _commsChSetupRx; set => this.RaiseAndSetIfChanged(ref _commsChSetupRx, value); }
    public string CriticalSetupRx { get => _criticalSetupRx; set => this.RaiseAndSetIfChanged(ref _criticalSetupRx, value); }
    public string ChargeSetupRx { get => _chargeSetupRx; set => this.RaiseAndSetIfChanged(ref _chargeSetupRx, value); }
    public string DischargeSetupRx { get => _dischargeSetupRx; set => this.RaiseAndSetIfChanged(ref _dischargeSetupRx, value); }
    public string ThermalSetupRx { get => _thermalSetupRx; set => this.RaiseAndSetIfChanged(ref _thermalSetupRx, value); }
    public string RemoteSetupRx { get => _remoteSetupRx; set => this.RaiseAndSetIfChanged(ref _remoteSetupRx, value); }
    public string SchedulerSetupRx { get => _schedulerSetupRx; set => this.RaiseAndSetIfChanged(ref _schedulerSetupRx, value); }
    public string SocLimitSetupRx { get => _socLimitSetupRx; set => this.RaiseAndSetIfChanged(ref _socLimitSetupRx, value); }
    /// <summary>
    /// The *Version properties hold each setup schema's own SetupVers as a string. The matching
    /// ConnectVers* properties below hold the versions that SystemStatus reports.
    /// </summary>
    public string SystemVersion { get => _systemVersion; set => this.RaiseAndSetIfChanged(ref _systemVersion, value); }
    public string CellGroupVersion { get => _cellGroupVersion; set => this.RaiseAndSetIfChanged(ref _cellGroupVersion, value); }
    public string ShuntVersion { get => _shuntVersion; set => this.RaiseAndSetIfChanged(ref _shuntVersion, value); }
    public string ExpansionVersion { get => _expansionVersion; set => this.RaiseAndSetIfChanged(ref _expansionVersion, value); }
    public string CommsChVersion { get => _commsChVersion; set => this.RaiseAndSetIfChanged(ref _commsChVersion, value); }
    public string CriticalVersion { get => _criticalVersion; set => this.RaiseAndSetIfChanged(ref _criticalVersion, value); }
    public string ChargeVersion { get => _chargeVersion; set => this.RaiseAndSetIfChanged(ref _chargeVersion, value); }
    public string DischargeVersion { get => _dischargeVersion; set => this.RaiseAndSetIfChanged(ref _dischargeVersion, value); }
    public string RemoteVersion { get => _remoteVersion; set => this.RaiseAndSetIfChanged(ref _remoteVersion, value); }
    public string ThermalVersion { get => _thermalVersion; set => this.RaiseAndSetIfChanged(ref _thermalVersion, value); }
    public string SchedulerVersion { get => _schedulerVersion; set => this.RaiseAndSetIfChanged(ref _schedulerVersion, value); }
    public string SocLimitVersion { get => _socLimitVersion; set => this.RaiseAndSetIfChanged(ref _socLimitVersion, value); }
    /// <summary>
    /// ConnectVersGlobal, ConnectVersLifetime and the ConnectDiff* tick counters all come from
    /// SystemStatus, with one exception: ConnectDiffComms is read from the cell group status.
    /// </summary>
    public string ConnectVersGlobal { get => _connectVersGlobal; set => this.RaiseAndSetIfChanged(ref _connectVersGlobal, value); }
    public string ConnectVersLifetime { get => _connectVersLifetime; set => this.RaiseAndSetIfChanged(ref _connectVersLifetime, value); }
    public string ConnectDiffVolt { get => _connectDiffVolt; set => this.RaiseAndSetIfChanged(ref _connectDiffVolt, value); }
    public string ConnectDiffTemp { get => _connectDiffTemp; set => this.RaiseAndSetIfChanged(ref _connectDiffTemp, value); }
    public string ConnectDiffBypass { get => _connectDiffBypass; set => this.RaiseAndSetIfChanged(ref _connectDiffBypass, value); }
    public string ConnectDiffLogicTicks { get => _connectDiffLogicTicks; set => this.RaiseAndSetIfChanged(ref _connectDiffLogicTicks, value); }
    public string ConnectDiffParam { get => _connectDiffParam; set => this.RaiseAndSetIfChanged(ref _connectDiffParam, value); }
    public string ConnectDiffComms { get => _connectDiffComms; set => this.RaiseAndSetIfChanged(ref _connectDiffComms, value); }
    public string ConnectVersSystem { get => _connectVersSystem; set => this.RaiseAndSetIfChanged(ref _connectVersSystem, value); }
    public string ConnectVersCellGroup { get => _connectVersCellGroup; set => this.RaiseAndSetIfChanged(ref _connectVersCellGroup, value); }
    public string ConnectVersShunt { get => _connectVersShunt; set => this.RaiseAndSetIfChanged(ref _connectVersShunt, value); }
    public string ConnectVersExpansion { get => _connectVersExpansion; set => this.RaiseAndSetIfChanged(ref _connectVersExpansion, value); }
    public string ConnectVersCommsCh { get => _connectVersCommsCh; set => this.RaiseAndSetIfChanged(ref _connectVersCommsCh, value); }
    public string ConnectVersCritical { get => _connectVersCritical; set => this.RaiseAndSetIfChanged(ref _connectVersCritical, value); }
    public string ConnectVersCharge { get => _connectVersCharge; set => this.RaiseAndSetIfChanged(ref _connectVersCharge, value); }
    public string ConnectVersDischarge { get => _connectVersDischarge; set => this.RaiseAndSetIfChanged(ref _connectVersDischarge, value); }
    public string ConnectVersRemote { get => _connectVersRemote; set => this.RaiseAndSetIfChanged(ref _connectVersRemote, value); }
    public string ConnectVersThermal { get => _connectVersThermal; set => this.RaiseAndSetIfChanged(ref _connectVersThermal, value); }
    public string ConnectVersScheduler { get => _connectVersScheduler; set => this.RaiseAndSetIfChanged(ref _connectVersScheduler, value); }
    public string ConnectVersSocLimit { get => _connectVersSocLimit; set => this.RaiseAndSetIfChanged(ref _connectVersSocLimit, value); }
    /// <summary>
    /// The ClientStats* values come from the connection message header passed to Map, not from the
    /// data cache. They are command and status tick counts, unknown and error counts, and traffic
    /// lengths.
    /// </summary>
    public string ClientStatsTx { get => _clientStatsTx; set => this.RaiseAndSetIfChanged(ref _clientStatsTx, value); }
    public string ClientStatsRx { get => _clientStatsRx; set => this.RaiseAndSetIfChanged(ref _clientStatsRx, value); }
    public string ClientStatsRxUnknown { get => _clientStatsRxUnknown; set => this.RaiseAndSetIfChanged(ref _clientStatsRxUnknown, value); }
    public string ClientStatsRxErr { get => _clientStatsRxErr; set => this.RaiseAndSetIfChanged(ref _clientStatsRxErr, value); }
    public string ClientStatsTxTraffic { get => _clientStatsTxTraffic; set => this.RaiseAndSetIfChanged(ref _clientStatsTxTraffic, value); }
    public string ClientStatsRxTraffic { get => _clientStatsRxTraffic; set => this.RaiseAndSetIfChanged(ref _clientStatsRxTraffic, value); }
    /// <summary>
    /// ConnectElapsed is a preformatted days, hours, minutes and seconds string built from the
    /// connection stopwatch. See the first Map for the exact layout.
    /// </summary>
    public string ConnectElapsed { get => _connectElapsed; set => this.RaiseAndSetIfChanged(ref _connectElapsed, value); }
    /// <summary>
    /// The DateTime properties start at default(DateTime), which is DateTime.MinValue, until Map
    /// first assigns them.
    /// </summary>
    public DateTime ClientStatsRxDate { get => _clientStatsRxDate; set => this.RaiseAndSetIfChanged(ref _clientStatsRxDate, value); }
    public DateTime ClientStatsTxDate { get => _clientStatsTxDate; set => this.RaiseAndSetIfChanged(ref _clientStatsTxDate, value); }
    public DateTime StartupTime { get => _startupTime; set => this.RaiseAndSetIfChanged(ref _startupTime, value); }
    public DateTime RtcTime { get => _rtcTime; set => this.RaiseAndSetIfChanged(ref _rtcTime, value); }
    /// <summary>
    /// RunDuration is either the device uptime formatted as a TimeSpan, or an empty string when it
    /// cannot be computed. The rule is in the first Map.
    /// </summary>
    public string RunDuration { get => _runDuration; set => this.RaiseAndSetIfChanged(ref _runDuration, value); }
    public string SerialNo { get => _serialNo; set => this.RaiseAndSetIfChanged(ref _serialNo, value); }
    public string FirmwareVers { get => _firmwareVers; set => this.RaiseAndSetIfChanged(ref _firmwareVers, value); }

    /// <summary>
    /// These eight fields start as "-" so bound views show a dash before any data arrives. Of them,
    /// only _pollRxToken, _broadcastState and _watchdog05SecTicks are written by the Map methods
    /// shown here.
    /// </summary>
    private string _operatingState = "-";
    private string _switchCounter = "-";
    private string _pollRxToken = "-";
    private string _pollTxToken = "-";
    private string _broadcastState = "-";
    private string _watchdog05SecTicks = "-";
    private string _watchdog10SecTicks = "-";
    private string _watchdog30SecTicks = "-";

    /// <summary>
    /// The remaining string fields start as null, and a view bound to them shows nothing until Map
    /// runs.
    /// </summary>
    private string _systemSetupRx;
    private string _cellGroupSetupRx;
    private string _shunSetupRx;
    private string _expansionSetupRx;
    private string _commsChSetupRx;
    private string _criticalSetupRx;
    private string _chargeSetupRx;
    private string _dischargeSetupRx;
    private string _thermalSetupRx;
    private string _remoteSetupRx;
    private string _schedulerSetupRx;
    private string _socLimitSetupRx;
    private string _systemVersion;
    private string _cellGroupVersion;
    private string _shuntVersion;
    private string _expansionVersion;
    private string _commsChVersion;
    private string _criticalVersion;
    private string _chargeVersion;
    private string _dischargeVersion;
    private string _remoteVersion;
    private string _thermalVersion;
    private string _schedulerVersion;
    private string _socLimitVersion;
    private string _connectVersGlobal;
    private string _connectVersLifetime;
    private string _connectDiffVolt;
    private string _connectDiffTemp;
    private string _connectDiffBypass;
    private string _connectDiffLogicTicks;
    private string _connectDiffParam;
    private string _connectDiffComms;
    private string _connectVersSystem;
    private string _connectVersCellGroup;
    private string _connectVersShunt;
    private string _connectVersExpansion;
    private string _connectVersCommsCh;
    private string _connectVersCritical;
    private string _connectVersCharge;
    private string _connectVersDischarge;
    private string _connectVersRemote;
    private string _connectVersThermal;
    private string _connectVersScheduler;
    private string _connectVersSocLimit;
    private string _clientStatsTx;
    private string _clientStatsRx;
    private string _clientStatsRxUnknown;
    private string _clientStatsRxErr;
    private string _clientStatsTxTraffic;
    private string _clientStatsRxTraffic;
    private string _connectElapsed;
    private DateTime _clientStatsRxDate;
    private DateTime _clientStatsTxDate;
    private DateTime _startupTime;
    private DateTime _rtcTime;
    private string _runDuration;
    private string _serialNo;
    private string _firmwareVers;

    /// <summary>
    /// Copies every displayed value in one pass. Notifications fire as each property is set, so a
    /// subscriber reacting mid-call can see some properties already updated and others not yet.
    /// Nothing here checks data, broker or stats for null before reading their members.
    /// </summary>
    public void Map(IDataCache data, IConnectionBroker broker, IConnectionMsgHeader stats)
    {
        // Receive times are stored as whatever text the LoadDate extension produces for each setup
        // block's CollectRxTime. The same conversion is used for all twelve setup blocks.
        SystemSetupRx = data.SystemSetup.CollectRxTime.LoadDate();
        CellGroupSetupRx = data.CellGroupSetup.CollectRxTime.LoadDate();
        ShuntSetupRx = data.ShuntSetup.CollectRxTime.LoadDate();
        ExpansionSetupRx = data.ExpansionSetup.CollectRxTime.LoadDate();
        CommsChSetupRx = data.CommsChSetup.CollectRxTime.LoadDate();
        CriticalSetupRx = data.ControlCriticalSetup.CollectRxTime.LoadDate();
        ChargeSetupRx = data.ControlChargeSetup.CollectRxTime.LoadDate();
        DischargeSetupRx = data.ControlDischargeSetup.CollectRxTime.LoadDate();
        ThermalSetupRx = data.ControlThermalSetup.CollectRxTime.LoadDate();
        RemoteSetupRx = data.ControlRemoteSetup.CollectRxTime.LoadDate();
        SchedulerSetupRx = data.ControlSchedulerSetup.CollectRxTime.LoadDate();
        SocLimitSetupRx = data.ControlSocLimitSetup.CollectRxTime.LoadDate();
        // Each version is turned into a string with ToString, so its exact text depends on the
        // type SetupVers has in each schema.
        SystemVersion = data.SystemSetup.SetupVers.ToString();
        CellGroupVersion = data.CellGroupSetup.SetupVers.ToString();
        ShuntVersion = data.ShuntSetup.SetupVers.ToString();
        ExpansionVersion = data.ExpansionSetup.SetupVers.ToString();
        CommsChVersion = data.CommsChSetup.SetupVers.ToString();
        CriticalVersion = data.ControlCriticalSetup.SetupVers.ToString();
        ChargeVersion = data.ControlChargeSetup.SetupVers.ToString();
        DischargeVersion = data.ControlDischargeSetup.SetupVers.ToString();
        RemoteVersion = data.ControlRemoteSetup.SetupVers.ToString();
        ThermalVersion = data.ControlThermalSetup.SetupVers.ToString();
        SchedulerVersion = data.ControlSchedulerSetup.SetupVers.ToString();
        SocLimitVersion = data.ControlSocLimitSetup.SetupVers.ToString();
        // From here to ConnectVersSocLimit the values come from status records rather than setup
        // records. This lets a view show the device-reported versions next to the setup versions
        // assigned above.
        ConnectVersGlobal = data.SystemStatus.SetupVersGlobal.ToString();
        ConnectVersLifetime = data.SystemStatus.SetupVersLifetime.ToString();
        ConnectDiffVolt = data.SystemStatus.DiffVoltTicks.ToString();
        ConnectDiffTemp = data.SystemStatus.DiffTempTicks.ToString();
        ConnectDiffBypass = data.SystemStatus.DiffBypassTicks.ToString();
        ConnectDiffLogicTicks = data.SystemStatus.DiffLogicTicks.ToString();
        ConnectDiffParam = data.SystemStatus.DiffParamTicks.ToString();
        // This is the one ConnectDiff* value not taken from SystemStatus. It is read from
        // RxOpStatus_USN on the cell group status.
        ConnectDiffComms = data.CellGroupStatus.RxOpStatus_USN.ToString();
        ConnectVersSystem = data.SystemStatus.SetupVersSystem.ToString();
        ConnectVersCellGroup = data.SystemStatus.SetupVersCellGroup.ToString();
        ConnectVersShunt = data.SystemStatus.SetupVersShunt.ToString();
        ConnectVersExpansion = data.SystemStatus.SetupVersExpansion.ToString();
        ConnectVersCommsCh = data.SystemStatus.SetupVersCommsCh.ToString();
        ConnectVersCritical = data.SystemStatus.SetupVersCritical.ToString();
        ConnectVersCharge = data.SystemStatus.SetupVersCharge.ToString();
        ConnectVersDischarge = data.SystemStatus.SetupVersDischarge.ToString();
        ConnectVersRemote = data.SystemStatus.SetupVersRemote.ToString();
        ConnectVersThermal = data.SystemStatus.SetupVersThermal.ToString();
        ConnectVersScheduler = data.SystemStatus.SetupVersScheduler.ToString();
        ConnectVersSocLimit = data.SystemStatus.SetupVersSocLimit.ToString();
        // The statistics come from the stats header argument, so their values reflect whichever
        // connection header the caller passes in.
        ClientStatsTx = stats.TxCmdTicks.ToString();
        ClientStatsRx = stats.RxStatusTicks.ToString();
        ClientStatsRxUnknown = stats.RxUnknownTicks.ToString();
        ClientStatsRxErr = stats.RxErrorTicks.ToString();
        ClientStatsTxTraffic = stats.TxTrafficLen.ToString();
        ClientStatsRxTraffic = stats.RxTrafficLen.ToString();

        // Elapsed is read once into ts, so the day, hour, minute and second fields all come from
        // the same instant of the running stopwatch.
        var ts = stats.ConnectStopWatch.Elapsed;
        // Days use the "0" format, so they are not padded, while hours, minutes and seconds are
        // padded to two digits. The string also starts with a space. For example, 1 day, 2 h, 3
        // min and 4 s gives " 1d 02h: 03m: 04s", and 12 days gives " 12d …".
        ConnectElapsed = $" {ts.Days:0}d {ts.Hours:00}h: {ts.Minutes:00}m: {ts.Seconds:00}s";
        ClientStatsRxDate = stats.RxDate;
        ClientStatsTxDate = stats.TxDate;

        // Both times are copied as they are, without conversion. They are also the two inputs used
        // for RunDuration below.
        StartupTime = data.SystemStatus.StartupTime;
        RtcTime = data.SystemStatus.DeviceTime;

        // A duration is computed only while the broker reports a connection and the startup time
        // passes the MissingRxTime check. Otherwise the value is blanked, so a duration from an
        // earlier connection does not stay on screen.
        if (broker.IsConnected && !data.SystemStatus.StartupTime.MissingRxTime())
        {
            // Uptime is the device time minus the startup time. If the device time is earlier than
            // the startup time, the result is negative.
            var ts1 = data.SystemStatus.DeviceTime.Subtract(data.SystemStatus.StartupTime);
            // The "c" TimeSpan format gives [-][d.]hh:mm:ss[.fffffff]. For example, startup at
            // 08:00:00 and device time at 09:30:15 on the same day give "01:30:15", and 26 hours
            // give "1.02:00:00".
            RunDuration = $"{ts1:c}";
        }
        else
        {
            RunDuration = string.Empty;
        }

        // The firmware string comes from the VersionToString extension, which also receives the
        // build number and a flag set to true.
        SerialNo = data.SystemSetup.SerialNo.ToString();
        FirmwareVers = data.SystemSetup.FirmwareVers.VersionToString(data.SystemSetup.BuildNo, true);

        // The status-only overload runs last, so every full map also refreshes PollRxToken,
        // BroadcastState and Watchdog05SecTicks from the same SystemStatus instance.
        Map(data.SystemStatus);
    }

    /// <summary>
    /// Needs only a status schema and writes just three properties. The other properties keep their
    /// last values, which lets status refreshes run without the broker or the message statistics.
    /// </summary>
    public void Map(SystemStatusSchema systemStatus)
    {
        PollRxToken = systemStatus.MqttPollRxToken.ToString();
        // The boolean becomes one of two fixed labels: "Active" when true and "Background" when
        // false.
        BroadcastState = systemStatus.MqttIsActiveBroadcast ? "Active" : "Background";
        Watchdog05SecTicks = systemStatus.Watchdog05SecTicks.ToString();
    }
}
