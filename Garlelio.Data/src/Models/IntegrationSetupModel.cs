/*
 * Holds the comms channel settings that the integration screen edits and the channel counters it
 * shows, and converts between them and CommsChSetupSchema. Map(IDataCache) reads the cache: it
 * copies the setup record through Map(CommsChSetupSchema, bool), then always refreshes ShowMqtt,
 * the counters and the receive time. MapSchema goes the other way and builds a record from the
 * current settings. Every property raises a change notice through ReactiveUI only when its value
 * actually changes, so a refresh with the same values notifies no one.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// Model for the integration (communication channels) screen: the editable CAN bus, USB, Wi-Fi
    /// and MQTT settings of the device's comms setup record, and the channel counters shown as text.
    /// </summary>
    public class IntegrationSetupModel : ReactiveObject, ICommsChSetupSchema
    {
        private DateTime _setupRxTime;
        private CanbusModes _canbusMode;
        private bool _canbusTxBroadcast;
        private uint _canbusBaseAddr;
        private uint _canbusRemoteAddr;
        private uint _canbusGroupAddr;
        private bool _usbTxBroadcast;
        private UsbProtocolModes _usbProtocolMode;
        private WifiBroadcastModes _wifiBroadcastMode;
        private bool _wifiUdpTxBroadcast;
        private MqttBroadcastModes _mqttBroadcastMode;
        private bool _mqttTxBroadcast;
        private ushort _setupVers;
        /// <summary>
        /// Comes from the system setup, not the comms setup record, so MapSchema never writes it
        /// back.
        /// </summary>
        private bool _showMqtt;
        /// <summary>
        /// The counter fields are strings filled by calling ToString on the status counters. They
        /// stay null until the first call to Map(IDataCache).
        /// </summary>
        private string _authRejects;
        private string _usbRxUnknownTicks;
        private string _usbRxErrorTicks;
        private string _mqttRxTicks;
        private string _mqttTxTicks;
        private string _mqttRxUnknownTicks;
        private string _mqttRxErrorTicks;

        /// <summary>
        /// Receive time of the comms setup record; DateTime.MinValue until one has arrived.
        /// </summary>
        public DateTime SetupRxTime { get => _setupRxTime; set => this.RaiseAndSetIfChanged(ref _setupRxTime, value); }
        public CanbusModes CanbusMode { get => _canbusMode; set => this.RaiseAndSetIfChanged(ref _canbusMode, value); }
        public bool CanbusTxBroadcast { get => _canbusTxBroadcast; set => this.RaiseAndSetIfChanged(ref _canbusTxBroadcast, value); }
        public uint CanbusBaseAddr { get => _canbusBaseAddr; set => this.RaiseAndSetIfChanged(ref _canbusBaseAddr, value); }
        public uint CanbusRemoteAddr { get => _canbusRemoteAddr; set => this.RaiseAndSetIfChanged(ref _canbusRemoteAddr, value); }
        public uint CanbusGroupAddr { get => _canbusGroupAddr; set => this.RaiseAndSetIfChanged(ref _canbusGroupAddr, value); }
        public bool UsbTxBroadcast { get => _usbTxBroadcast; set => this.RaiseAndSetIfChanged(ref _usbTxBroadcast, value); }
        /// <summary>
        /// Not part of the comms setup record, so Map and MapSchema leave it alone.
        /// </summary>
        public UsbProtocolModes UsbProtocolMode { get => _usbProtocolMode; set => this.RaiseAndSetIfChanged(ref _usbProtocolMode, value); }
        public WifiBroadcastModes WifiBroadcastMode { get => _wifiBroadcastMode; set => this.RaiseAndSetIfChanged(ref _wifiBroadcastMode, value); }
        public bool WifiUdpTxBroadcast { get => _wifiUdpTxBroadcast; set => this.RaiseAndSetIfChanged(ref _wifiUdpTxBroadcast, value); }
        public MqttBroadcastModes MqttBroadcastMode { get => _mqttBroadcastMode; set => this.RaiseAndSetIfChanged(ref _mqttBroadcastMode, value); }
        public bool MqttTxBroadcast { get => _mqttTxBroadcast; set => this.RaiseAndSetIfChanged(ref _mqttTxBroadcast, value); }
        /// <summary>
        /// Copied in by Map and out by MapSchema unchanged, so a record built without editing this
        /// value carries the version last received.
        /// </summary>
        public ushort SetupVers { get => _setupVers; set => this.RaiseAndSetIfChanged(ref _setupVers, value); }
        public bool ShowMqtt { get => _showMqtt; set => this.RaiseAndSetIfChanged(ref _showMqtt, value); }
        public string AuthRejects { get => _authRejects; set => this.RaiseAndSetIfChanged(ref _authRejects, value); }
        public string UsbRxUnknownTicks { get => _usbRxUnknownTicks; set => this.RaiseAndSetIfChanged(ref _usbRxUnknownTicks, value); }
        public string UsbRxErrorTicks { get => _usbRxErrorTicks; set => this.RaiseAndSetIfChanged(ref _usbRxErrorTicks, value); }
        public string MqttRxTicks { get => _mqttRxTicks; set => this.RaiseAndSetIfChanged(ref _mqttRxTicks, value); }
        public string MqttTxTicks { get => _mqttTxTicks; set => this.RaiseAndSetIfChanged(ref _mqttTxTicks, value); }
        public string MqttRxUnknownTicks { get => _mqttRxUnknownTicks; set => this.RaiseAndSetIfChanged(ref _mqttRxUnknownTicks, value); }
        public string MqttRxErrorTicks { get => _mqttRxErrorTicks; set => this.RaiseAndSetIfChanged(ref _mqttRxErrorTicks, value); }

        /// <summary>
        /// Copies the setup record into the editable settings unless isEdit is true, so values being
        /// edited are not overwritten. A null record is ignored.
        /// </summary>
        public void Map(CommsChSetupSchema setup, bool isEdit = false)
        {
            // A null record returns before isEdit is looked at, so no property changes.
            if (setup == null) return;
            // With isEdit true the whole copy is skipped, SetupVers included.
            if (!isEdit)
            {
                // Each assignment raises its own change notice, so a subscriber can see some
                // settings from the new record while others still hold the old values.
                this.CanbusMode = setup.CanbusMode;
                this.CanbusTxBroadcast = setup.CanbusTxBroadcast;
                this.CanbusBaseAddr = setup.CanbusBaseAddr;
                this.CanbusRemoteAddr = setup.CanbusRemoteAddr;
                this.CanbusGroupAddr = setup.CanbusGroupAddr;
                this.UsbTxBroadcast = setup.UsbTxBroadcast;
                this.WifiBroadcastMode = setup.WifiBroadcastMode;
                this.WifiUdpTxBroadcast = setup.WifiUdpTxBroadcast;
                this.MqttBroadcastMode = setup.MqttBroadcastMode;
                this.MqttTxBroadcast = setup.MqttTxBroadcast;
                this.SetupVers = setup.SetupVers;
            }
        }

        /// <summary>
        /// Maps the setup (see Map(CommsChSetupSchema, bool)) and always refreshes the receive time
        /// and the channel counters from the system status.
        /// </summary>
        public void Map(IDataCache data, bool isEdit = false)
        {
            // The setup record is read once and serves both the settings copy and the receive time
            // set at the end.
            var setup = data.CommsChSetup;
            var stat = data.SystemStatus;

            // isEdit only guards the editable settings; the lines after this run in every case.
            this.Map(setup, isEdit);

            this.ShowMqtt = data.SystemSetup.ShowMqtt;
            // A count of 5 becomes the text "5". These strings are rebuilt on every call, even
            // while the user is editing.
            this.AuthRejects = stat.AuthRejectTicks.ToString();
            this.UsbRxUnknownTicks = stat.UsbRxUnknownTicks.ToString();
            this.UsbRxErrorTicks = stat.UsbRxErrorTicks.ToString();
            this.MqttRxTicks = stat.MqttRxCmdTicks.ToString();
            this.MqttTxTicks = stat.MqttTxCmdTicks.ToString();
            this.MqttRxUnknownTicks = stat.MqttRxUnknownTicks.ToString();
            this.MqttRxErrorTicks = stat.MqttRxErrorTicks.ToString();
            // Set even when isEdit kept the old settings. During an edit, the time shown can
            // therefore be newer than the settings on screen.
            this.SetupRxTime = setup.CollectRxTime;
        }

        /// <summary>
        /// Builds a new comms setup record from the current settings.
        /// </summary>
        public CommsChSetupSchema MapSchema()
        {
            // Builds a new object on each call. It holds the same eleven values that Map copies
            // in, so calling Map and then MapSchema with no edits gives back those values.
            // UsbProtocolMode, ShowMqtt, the counters and the receive time are left out, and any
            // other member of the record keeps whatever the constructor gives it.
            return new CommsChSetupSchema()
            {
                CanbusMode = this.CanbusMode,
                CanbusTxBroadcast = this.CanbusTxBroadcast,
                CanbusBaseAddr = this.CanbusBaseAddr,
                CanbusRemoteAddr = this.CanbusRemoteAddr,
                CanbusGroupAddr = this.CanbusGroupAddr,
                UsbTxBroadcast = this.UsbTxBroadcast,
                WifiBroadcastMode = this.WifiBroadcastMode,
                WifiUdpTxBroadcast = this.WifiUdpTxBroadcast,
                MqttBroadcastMode = this.MqttBroadcastMode,
                MqttTxBroadcast = this.MqttTxBroadcast,
                SetupVers = this.SetupVers
            };
        }
    }
}
