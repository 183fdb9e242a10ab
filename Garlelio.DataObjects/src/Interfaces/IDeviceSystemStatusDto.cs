/*
 * Declares the live system status. It covers supply voltage and ambient temperature, device and
 * startup times, and run flags, op state and authentication values. It also covers a SetupVers
 * value per setup area, Diff tick counters, and per-channel counters for USB, Wi-Fi and MQTT.
 * Wi-Fi state and network details, watchdog ticks, quick and daily session record counts, and the
 * latest op trace text with its time complete the set. Every member has both getter and setter.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceSystemStatusDto
{
    decimal SupplyVolt { get; set; }
    sbyte AmbientTemp { get; set; }
    /// <summary>
    /// These DateTime members are not nullable, unlike IDataObjectBase.Updated, so each always
    /// holds some value.
    /// </summary>
    DateTime DeviceTime { get; set; }
    DateTime StartupTime { get; set; }
    bool ProcessControl { get; set; }
    bool IsInitialStartup { get; set; }
    bool IgnoreWhenCellsOverdue { get; set; }
    bool IgnoreWhenShuntsOverdue { get; set; }
    bool MonitoringEnabled { get; set; }
    SysOpStates OpState { get; set; }
    SysAuthModes AuthMode { get; set; }
    ushort AuthToken { get; set; }
    ushort AuthRejectTicks { get; set; }
    uint TechAuthKey { get; set; }
    bool MqttIsActiveBroadcast { get; set; }
    /// <summary>
    /// Fourteen ushort SetupVers values follow, named after setup areas such as system, cell group,
    /// shunt, expansion, comms channel, thermal and remote.
    /// </summary>
    ushort SetupVersGlobal { get; set; }
    ushort SetupVersSystem { get; set; }
    ushort SetupVersCellGroup { get; set; }
    ushort SetupVersShunt { get; set; }
    ushort SetupVersExpansion { get; set; }
    ushort SetupVersCommsCh { get; set; }
    ushort SetupVersCritical { get; set; }
    ushort SetupVersCharge { get; set; }
    ushort SetupVersDischarge { get; set; }
    ushort SetupVersThermal { get; set; }
    ushort SetupVersRemote { get; set; }
    ushort SetupVersScheduler { get; set; }
    ushort SetupVersSocLimit { get; set; }
    ushort SetupVersLifetime { get; set; }
    ushort DiffParamTicks { get; set; }
    ushort DiffBypassTicks { get; set; }
    ushort DiffTempTicks { get; set; }
    ushort DiffVoltTicks { get; set; }
    ushort DiffLogicTicks { get; set; }
    /// <summary>
    /// USB, Wi-Fi and MQTT each carry the same four ushort counters, as the shunt and cell group
    /// status do. In C#'s default unchecked context, adding 1 to 65535 gives 0.
    /// </summary>
    ushort UsbRxCmdTicks { get; set; }
    ushort UsbRxUnknownTicks { get; set; }
    ushort UsbRxErrorTicks { get; set; }
    ushort UsbTxCmdTicks { get; set; }
    /// <summary>
    /// Wi-Fi state uses the WifiOpStates enum while MqttState is a plain ushort.
    /// </summary>
    WifiOpStates WifiState { get; set; }
    ushort WifiRxCmdTicks { get; set; }
    ushort WifiRxUnknownTicks { get; set; }
    ushort WifiRxErrorTicks { get; set; }
    ushort WifiTxCmdTicks { get; set; }
    sbyte WifiRssi { get; set; }
    ushort WifiStatus { get; set; }
    string WifiMacAddr { get; set; }
    string WifiLocalip { get; set; }
    string WifiSSID { get; set; }
    string WifiPassPhrase { get; set; }
    ushort MqttState { get; set; }
    ushort MqttRxCmdTicks { get; set; }
    ushort MqttRxUnknownTicks { get; set; }
    ushort MqttRxErrorTicks { get; set; }
    ushort MqttTxCmdTicks { get; set; }
    /// <summary>
    /// Three watchdog tick counters follow, named for 05, 10 and 30 second periods.
    /// </summary>
    ushort Watchdog05SecTicks { get; set; }
    ushort Watchdog10SecTicks { get; set; }
    ushort Watchdog30SecTicks { get; set; }
    /// <summary>
    /// Quick and daily sessions each hold a current record count and a maximum record count. Only
    /// the quick session also has a recent time.
    /// </summary>
    DateTime QuickSessRecentTime { get; set; }
    ushort QuickSessNumOfRecords { get; set; }
    ushort QuickSessMaxNumOfRecords { get; set; }
    ushort DailySessNumOfRecords { get; set; }
    ushort DailySessMaxNumOfRecords { get; set; }
    /// <summary>
    /// OpTraceText and OpTraceTime sit together, text first and then its time.
    /// </summary>
    string OpTraceText { get; set; }
    DateTime OpTraceTime { get; set; }
}
