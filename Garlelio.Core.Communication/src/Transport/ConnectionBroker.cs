using Garlelio.Core.Communication.Poller;
using System;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.Communication.Network.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Transport
{
    /// <summary>
    /// Holds the active transport: the local UDP service for Wi-Fi, the MQTT services for the hub.
    /// Mode, SystemID and serial number persist in the toolkit settings. There is no USB transport in
    /// this build, so the USB modes only record the mode and port.
    /// </summary>
    public class ConnectionBroker : IConnectionBroker
    {
        private readonly IWatchMonToolkitSettings _settings;
        private readonly ISettingsManager _settingsManager;
        private readonly IConnectionMsgHeader _stats;
        private readonly INetUdpService _netUdpService;
        private readonly IMqttService _mqttService;
        private readonly IDeviceMqttService _deviceMqttService;
        private readonly INetSlipTxPoller _netPoller;

        public ConnectionBroker(IWatchMonToolkitSettings settings,
            ISettingsManager settingsManager,
            IConnectionMsgHeader stats,
            INetUdpService netUdpService,
            IMqttService mqttService,
            IDeviceMqttService deviceMqttService,
            INetSlipTxPoller netPoller = null)
        {
            _settings = settings;
            _settingsManager = settingsManager;
            _stats = stats;
            _netUdpService = netUdpService;
            _mqttService = mqttService;
            _deviceMqttService = deviceMqttService;
            _netPoller = netPoller;
        }

        public bool IsOpen => _stats.IsOpen;
        public bool IsConnected => _stats.Connected;
        public bool UsbConnected => _stats.UsbConnected;
        public TransportModes TransportMode => _settings.TransportMode;
        public ushort SystemID => _settings.SystemID;

        public void ModifyConnectionNone()
        {
            CloseAll();
            SaveMode(TransportModes.None);
        }

        public void ModifyConnectionUsb(string portName)
        {
            CloseAll();
            _settings.SerialName = portName;
            SaveMode(TransportModes.Serial);
        }

        public void ModifyConnectionUsbLegacy(string portName)
        {
            CloseAll();
            _settings.SerialName = portName;
            SaveMode(TransportModes.UsbLegacy);
        }

        /// <summary>
        /// The UDP receiver must have been opened by INetUdpService.Init; Connect resets the counters
        /// and routes the sender proxy to UDP.
        /// </summary>
        public void ModifyConnectionWifi(ushort systemId)
        {
            _mqttService.cmdTx_Unregister();
            _settings.SystemID = systemId;
            SaveMode(TransportModes.Wifi);
            _netUdpService.Connect();
            // The UDP poller asks for the setup records once the link is up, then polls the live status.
            _netPoller?.Start();
        }

        public void ModifyConnectionMQTT()
        {
            _netUdpService.Close();
            _netPoller?.Stop();
            _stats.Reset();
            _stats.Connected = false;
            SaveMode(TransportModes.MQTT);
            // A client that connected before this mode was chosen (hub requests) raises no new connected event.
            if (_mqttService.IsConnected) _stats.ConnectOk();
            _ = _mqttService.StartAsync();
        }

        public void ModifyConnectionWebAccess(bool forceLoad = false)
        {
            _netUdpService.Close();
            _netPoller?.Stop();
            SaveMode(TransportModes.WebAccess);
            if (forceLoad || !_mqttService.Client.IsStarted)
            {
                _ = _mqttService.StartAsync();
            }
        }

        /// <summary>
        /// Applies the saved mode again, e.g. at start-up.
        /// </summary>
        public void RefreshConnection()
        {
            switch (TransportMode)
            {
                case TransportModes.Wifi:
                    ModifyConnectionWifi(SystemID);
                    break;
                case TransportModes.MQTT:
                    ModifyConnectionMQTT();
                    break;
                case TransportModes.WebAccess:
                    ModifyConnectionWebAccess(true);
                    break;
                case TransportModes.Serial:
                    ModifyConnectionUsb(_settings.SerialName);
                    break;
                case TransportModes.UsbLegacy:
                    ModifyConnectionUsbLegacy(_settings.SerialName);
                    break;
                default:
                    ModifyConnectionNone();
                    break;
            }
        }

        /// <summary>
        /// Returns false, and saves nothing, for 0 (an unset SystemID).
        /// </summary>
        public bool SaveSystemID(ushort systemId)
        {
            if (systemId == 0)
                return false;

            _settings.SystemID = systemId;
            _settingsManager.Save();
            return true;
        }

        public bool SaveSerialNo(uint serialNo)
        {
            if (serialNo == 0)
                return false;

            _settings.SerialNo = serialNo;
            _settingsManager.Save();
            return true;
        }

        public void Watchdog(Func<bool> hasMissingStatus)
        {
            switch (TransportMode)
            {
                case TransportModes.Wifi:
                    _netUdpService.Watchdog();
                    break;
                case TransportModes.MQTT:
                case TransportModes.WebAccess:
                    _mqttService.Watchdog();
                    _deviceMqttService.Watchdog(hasMissingStatus).GetAwaiter().GetResult();
                    break;
            }
        }

        public void SaveMode(TransportModes mode)
        {
            _settings.TransportMode = mode;
            _settingsManager.Save();
        }

        private void CloseAll()
        {
            _netUdpService.Close();
            _netPoller?.Stop();
            _mqttService.cmdTx_Unregister();
            _stats.Connected = false;
            _stats.IsOpen = false;
        }

        public void Dispose()
        {
            _netUdpService.Close();
            _mqttService.cmdTx_Unregister();
        }
    }
}
