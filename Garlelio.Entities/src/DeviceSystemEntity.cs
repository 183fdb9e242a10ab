/*
 * Holds a device's system record: identity and version numbers, permission and display flags,
 * supply voltage, ambient temperature and clock times, operating and authorization state,
 * per-section setup versions, tick counters for USB, Wi-Fi and MQTT traffic, watchdog ticks,
 * session record counts and the latest operation trace.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.Entities
{
    public class DeviceSystemEntity
    {
        public ushort PresetID { get; set; }
        public ushort SystemID { get; set; }
        public string SysCode { get; set; }
        public string SysName { get; set; }
        public string AssetCode { get; set; }
        public ushort HubID { get; set; }
        public ushort HardwareVers { get; set; }
        /// <summary>
        /// SerialNo is uint here, while DeviceEntity and DeviceSocEntity use int SerialNumber; a
        /// value such as 3000000000 fits here but exceeds int's maximum of 2147483647.
        /// </summary>
        public uint SerialNo { get; set; }
        public ushort FirmwareVers { get; set; }
        public ushort BuildNo { get; set; }
        public ushort HwBatchNo { get; set; }
        public bool AllowTechAuthUsb { get; set; }
        public bool AllowTechAuthWifi { get; set; }
        public bool AllowTechAuthMqtt { get; set; }
        public bool AllowProgUpdateWifi { get; set; }
        public bool AllowProgUpdateMqtt { get; set; }
        public bool AllowQuickSession { get; set; }
        /// <summary>
        /// QuickSessionInterval is stored regardless of AllowQuickSession; the flag neither clears
        /// nor checks it.
        /// </summary>
        public uint QuickSessionInterval { get; set; }
        public bool ShowScheduler { get; set; }
        public bool ShowStripCycle { get; set; }
        public bool ShowMqtt { get; set; }
        public decimal SupplyVolt { get; set; }
        public sbyte AmbientTemp { get; set; }
        /// <summary>
        /// DeviceTime and StartupTime are DateTime values whose Kind is not fixed by this class, so
        /// it depends on how each value is created.
        /// </summary>
        public DateTime DeviceTime { get; set; }
        public DateTime StartupTime { get; set; }
        public bool ProcessControl { get; set; }
        public bool IsInitialStartup { get; set; }
        public bool IgnoreWhenCellsOverdue { get; set; }
        public bool IgnoreWhenShuntsOverdue { get; set; }
        public bool MonitoringEnabled { get; set; }
        public SysOpStates OpState { get; set; }
        public SysAuthModes AuthMode { get; set; }
        public ushort AuthToken { get; set; }
        public ushort AuthRejectTicks { get; set; }
        public uint TechAuthKey { get; set; }
        public bool MqttIsActiveBroadcast { get; set; }
        /// <summary>
        /// Each setup section has its own ushort version, so two snapshots can be compared section
        /// by section.
        /// </summary>
        public ushort SetupVersGlobal { get; set; }
        public ushort SetupVersSystem { get; set; }
        public ushort SetupVersCellGroup { get; set; }
        public ushort SetupVersShunt { get; set; }
        public ushort SetupVersExpansion { get; set; }
        public ushort SetupVersCommsCh { get; set; }
        public ushort SetupVersCritical { get; set; }
        public ushort SetupVersCharge { get; set; }
        public ushort SetupVersDischarge { get; set; }
        public ushort SetupVersThermal { get; set; }
        public ushort SetupVersRemote { get; set; }
        public ushort SetupVersScheduler { get; set; }
        public ushort SetupVersSocLimit { get; set; }
        public ushort SetupVersLifetime { get; set; }
        /// <summary>
        /// The Diff and per-channel tick counters are ushort and range 0 to 65535; adding 1 to
        /// 65535 in unchecked arithmetic gives 0.
        /// </summary>
        public ushort DiffParamTicks { get; set; }
        public ushort DiffBypassTicks { get; set; }
        public ushort DiffTempTicks { get; set; }
        public ushort DiffVoltTicks { get; set; }
        public ushort DiffLogicTicks { get; set; }
        public ushort UsbRxCmdTicks { get; set; }
        public ushort UsbRxUnknownTicks { get; set; }
        public ushort UsbRxErrorTicks { get; set; }
        public ushort UsbTxCmdTicks { get; set; }
        public WifiOpStates WifiState { get; set; }
        public ushort WifiRxCmdTicks { get; set; }
        public ushort WifiRxUnknownTicks { get; set; }
        public ushort WifiRxErrorTicks { get; set; }
        public ushort WifiTxCmdTicks { get; set; }
        /// <summary>
        /// WifiRssi is sbyte, so it ranges from -128 to 127.
        /// </summary>
        public sbyte WifiRssi { get; set; }
        public ushort WifiStatus { get; set; }
        /// <summary>
        /// The Wi-Fi address, IP, SSID and pass phrase are plain strings with no format checks.
        /// </summary>
        public string WifiMacAddr { get; set; }
        public string WifiLocalip { get; set; }
        public string WifiSSID { get; set; }
        public string WifiPassPhrase { get; set; }
        public ushort MqttState { get; set; }
        public ushort MqttRxCmdTicks { get; set; }
        public ushort MqttRxUnknownTicks { get; set; }
        public ushort MqttRxErrorTicks { get; set; }
        public ushort MqttTxCmdTicks { get; set; }
        public ushort Watchdog05SecTicks { get; set; }
        public ushort Watchdog10SecTicks { get; set; }
        public ushort Watchdog30SecTicks { get; set; }
        public DateTime QuickSessRecentTime { get; set; }
        /// <summary>
        /// Record counts sit beside their maximums, but this class does not require a count to stay
        /// at or below its maximum.
        /// </summary>
        public ushort QuickSessNumOfRecords { get; set; }
        public ushort QuickSessMaxNumOfRecords { get; set; }
        public ushort DailySessNumOfRecords { get; set; }
        public ushort DailySessMaxNumOfRecords { get; set; }
        /// <summary>
        /// OpTraceText is paired by name with OpTraceTime; the class sets neither from the other.
        /// </summary>
        public string OpTraceText { get; set; }
        public DateTime OpTraceTime { get; set; }
    }
}
