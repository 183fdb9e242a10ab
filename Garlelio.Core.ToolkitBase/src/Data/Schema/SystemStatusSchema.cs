using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Runtime status snapshot. Only MqttDeviceRxOnline and the two receive stamps raise change
    /// notifications. Every other property is a plain auto-property and changes silently.
    /// </summary>
    public class SystemStatusSchema : SchemaNotify, Interfaces.ISystemStatusSchema
    {
        /// <summary>
        /// Lock for callers that coordinate access. Nothing in this class locks it.
        /// </summary>
        public readonly object thisLock = new();
        private bool _mqttDeviceRxOnline = false;
        private DateTime _collectRxMisc = DateTime.MinValue;
        private DateTime _collectRxTime = DateTime.MinValue;

        /// <summary>
        /// Stored already scaled to volts. The encoding described here is applied where the packet
        /// is decoded.
        /// </summary>
        public decimal SupplyVolt { get; set; } // Hub 12v rail voltage in V eg 11.45 [0.1 offset 0.1 gain]
        public sbyte AmbientTemp { get; set; } // in Celsius
        public DateTime DeviceTime { get; set; }
        public DateTime StartupTime { get; set; }
        public bool ProcessControl { get; set; } // system in control of the battery current?
        public bool IsInitialStartup { get; set; } // initial startup, convenience bit for logging
        public bool IgnoreWhenCellsOverdue { get; set; } //ignore when packets from cell boards are overdue.
        public bool IgnoreWhenShuntsOverdue { get; set; } //ignore when shunt packets are overdue.
        public bool MonitoringEnabled { get; set; } //an IBatMon in play logging data
        public SysOpStates OpState { get; set; }
        public SysAuthModes AuthMode { get; set; } //current password mode 
        public ushort AuthToken { get; set; } //token for enabling remote commands.
        /// <summary>
        /// Remote authorisation stays blocked until this count returns to 0.
        /// </summary>
        public ushort AuthRejectTicks { get; set; } //can't enable remote authorization if this is not 0
        public uint TechAuthKey { get; set; } //Tech authorization key
        public bool MqttIsActiveBroadcast { get; set; } //broadcast active
        // module setup versions
        public ushort SetupVersGlobal { get; set; }  //global system setup
        public ushort SetupVersSystem { get; set; }  //each of these is to signal this module's param changed
        public ushort SetupVersCellGroup { get; set; }
        public ushort SetupVersShunt { get; set; }
        public ushort SetupVersExpansion { get; set; }
        public ushort SetupVersCommsCh { get; set; } //IO board parameters changed
        public ushort SetupVersCritical { get; set; }
        public ushort SetupVersCharge { get; set; }
        public ushort SetupVersDischarge { get; set; }
        public ushort SetupVersThermal { get; set; }
        public ushort SetupVersRemote { get; set; }
        public ushort SetupVersScheduler { get; set; }
        public ushort SetupVersSocLimit { get; set; }
        public ushort SetupVersLifetime { get; set; }
        public ushort DiffParamTicks { get; set; } // param diffs
        public ushort DiffBypassTicks { get; set; } // all bypass requests
        public ushort DiffTempTicks { get; set; } // all temp sensor events
        public ushort DiffVoltTicks { get; set; } // batt voltages and alert monitors
        public ushort DiffLogicTicks { get; set; } // logic inputs and outputs
        // USB comms stats/trace
        public ushort UsbRxCmdTicks { get; set; } //usb recvd request to execute a command
        public ushort UsbRxUnknownTicks { get; set; } //usb recvd unknown status/response/event/spy - recognised, but not processed
        public ushort UsbRxErrorTicks { get; set; } // usb recvd unrecognised message - corrupted packet/type, not recognised
        public ushort UsbTxCmdTicks { get; set; } //usb sent command to another board
        // Wifi comms stats/trace
        public WifiOpStates WifiState { get; set; } //Wifi task operating state
        public ushort WifiRxCmdTicks { get; set; } //request to execute a command
        public ushort WifiRxUnknownTicks { get; set; } //unknown status/response/event/spy - recognised, but not processed
        public ushort WifiRxErrorTicks { get; set; } // unrecognised message - corrupted packet/type, not recognised
        public ushort WifiTxCmdTicks { get; set; } //sent command to another board
        public sbyte WifiRssi { get; set; } //wifi signal stength at power-up dBm
        public ushort WifiStatus { get; set; } //wifi device status
        public string WifiMacAddr { get; set; } = string.Empty; //wifi mac address
        public string WifiLocalip { get; set; } = string.Empty; //wifi network local ip
        public string WifiSSID { get; set; } = string.Empty; //wifi ssid of connection
        public string WifiPassPhrase { get; set; } = string.Empty; //wifi security key
        // MQ comms stats/trace
        public ushort MqttState { get; set; } //Mqtt task operating state
        public ushort MqttRxCmdTicks { get; set; } //request to execute a command
        public ushort MqttRxUnknownTicks { get; set; } //unknown status/response/event/spy - recognised, but not processed
        public ushort MqttRxErrorTicks { get; set; } // unrecognised message - corrupted packet/type, not recognised
        public ushort MqttTxCmdTicks { get; set; } //sent command to another board
        public bool MqttDetectOnlineLink { get; set; } //linked to an online broker
        public byte MqttPollRxToken { get; set; }
        //do not save to device - this is determined at runtime
        public bool MqttDeviceRxOnline
        {
            get => _mqttDeviceRxOnline;
            set => SetField(ref _mqttDeviceRxOnline, value);
        }
        public ushort Watchdog05SecTicks { get; set; }
        public ushort MqTelemRxErrorTicks { get; set; } // unrecognised message - corrupted packet/type, not recognized
        public ushort MqTelemTxCmdTicks { get; set; } //sent command to telemetry
        public DateTime QuickSessRecentTime { get; set; }
        public ushort QuickSessNumOfRecords { get; set; }
        public ushort QuickSessMaxNumOfRecords { get; set; }
        public ushort DailySessNumOfRecords { get; set; }
        public ushort DailySessMaxNumOfRecords { get; set; }
        public string OpTraceText { get; set; } = string.Empty;
        public DateTime OpTraceTime { get; set; }
        public ushort GenericAck_Rqst { get; set; }
        public ushort GenericAck_Outcome { get; set; }
        public DateTime GenericAck_Time { get; set; }
        public DateTime CollectRxMisc { get => _collectRxMisc; set => SetField(ref _collectRxMisc, value); }
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        /// <summary>
        /// Resets the fields one by one instead of copying a default instance. Any new property
        /// must be added here, or it keeps its old value across a reset.
        /// </summary>
        public void Clear()
        {
            AmbientTemp = default;
            AuthMode = SysAuthModes.Default;
            DeviceTime = DateTime.MinValue;
            IgnoreWhenCellsOverdue = false;
            IgnoreWhenShuntsOverdue = false;
            IsInitialStartup = false;
            MonitoringEnabled = false;
            // After a reset the state reads as Simulator, not a zeroed value.
            OpState = SysOpStates.Simulator;
            ProcessControl = false;
            SetupVersGlobal = 0;
            SetupVersCellGroup = 0;
            SetupVersCharge = 0;
            SetupVersCommsCh = 0;
            SetupVersCritical = 0;
            SetupVersDischarge = 0;
            SetupVersExpansion = 0;
            SetupVersRemote = 0;
            SetupVersScheduler = 0;
            SetupVersSocLimit = 0;
            SetupVersShunt = 0;
            SetupVersSystem = 0;
            SetupVersThermal = 0;
            SetupVersLifetime = 0;
            DiffBypassTicks = 0;
            DiffTempTicks = 0;
            DiffVoltTicks = 0;
            DiffLogicTicks = 0;
            DiffParamTicks = 0;
            StartupTime = DateTime.MinValue;
            SupplyVolt = 0.0m;
            AuthToken = 0;
            AuthRejectTicks = 0;
            TechAuthKey = 0;
            UsbRxCmdTicks = 0;
            UsbRxUnknownTicks = 0;
            UsbRxErrorTicks = 0;
            UsbTxCmdTicks = 0;
            // After a reset the Wi-Fi state reads as BroadcastStart.
            WifiState = WifiOpStates.BroadcastStart;
            WifiRxCmdTicks = 0;
            WifiRxUnknownTicks = 0;
            WifiRxErrorTicks = 0;
            WifiTxCmdTicks = 0;
            // WifiLocalip, WifiRssi, MqttPollRxToken, MqttDetectOnlineLink and GenericAck values
            // are not reset here.
            WifiStatus = 0;
            WifiMacAddr = string.Empty;
            WifiSSID = string.Empty;
            WifiPassPhrase = string.Empty;
            MqttState = 0;
            MqttRxCmdTicks = 0;
            MqttRxUnknownTicks = 0;
            MqttRxErrorTicks = 0;
            MqttTxCmdTicks = 0;
            Watchdog05SecTicks = 0;
            MqTelemRxErrorTicks = 0;
            MqTelemTxCmdTicks = 0;
            QuickSessRecentTime = DateTime.MinValue;
            QuickSessNumOfRecords = 0;
            QuickSessMaxNumOfRecords = 0;
            DailySessNumOfRecords = 0;
            DailySessMaxNumOfRecords = 0;
            OpTraceText = string.Empty;
            OpTraceTime = DateTime.MinValue;
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }

}
