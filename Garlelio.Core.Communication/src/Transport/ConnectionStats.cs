/*
 * Keeps the counters and link flags that the transports share. The firmware compatibility row
 * starts as the row without a firmware version and is replaced by VerifyFwVersMatch once discovery
 * reports a version. The transport mode is read from the settings on each access, so EnableRx and
 * EnableTx change columns as soon as the mode changes. Counters are cleared only by Reset.
 * Connected is set by callers and cleared by UpdateConnectError; ConnectOk sets only IsOpen.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Garlelio.Core.ToolkitBase.Data.Agent;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Transport
{
    /// <summary>
    /// Traffic counters and link state of the active connection. What may be received and sent
    /// (EnableRx/EnableTx) and the transmit layout (ProxyTxMode) come from the firmware
    /// compatibility row of the connected firmware; firmware not listed uses the row without FW.
    /// </summary>
    public class ConnectionStats : IConnectionMsgHeader
    {
        private readonly IWatchMonToolkitSettings _settings;
        private readonly IDataCache _data;
        /// <summary>
        /// Null when no row matches and no row lacks a version; then EnableRx and EnableTx are
        /// false and ProxyTxMode is None.
        /// </summary>
        private WatchmonCompatibleVersionItem _compatible;

        public ConnectionStats(IWatchMonToolkitSettings settings, IDataCache data)
        {
            _settings = settings;
            _data = data;
            _compatible = FindCompatible(null);
        }

        public ushort AuthToken => _data.SystemStatus.AuthToken;
        public bool Connected { get; set; }
        /// <summary>
        /// True only while connected in one of the two USB modes.
        /// </summary>
        public bool UsbConnected => Connected && (TransportMode == TransportModes.Serial || TransportMode == TransportModes.UsbLegacy);
        public DeviceStatus deviceStatus { get; set; }

        /// <summary>
        /// USB modes use the USB columns; every other mode, including the MQTT ones and None, uses
        /// the Wi-Fi columns.
        /// </summary>
        public bool EnableRx => _compatible != null && (IsUsb ? _compatible.EnableUsbRx : _compatible.EnableWifiRx);
        public bool EnableTx => _compatible != null && (IsUsb ? _compatible.EnableUsbTx : _compatible.EnableWifiTx);
        public bool FirmwareUpdateAvailable => _compatible?.FirmwareUpdateAvailable ?? false;
        public ProxyTxModes ProxyTxMode => _compatible?.ProxyTxMode ?? ProxyTxModes.None;
        public string SoftwareVersion => _compatible?.SoftwareVersion;

        public string FirmwareVersion { get; private set; }
        public bool IsOpen { get; set; }
        public DateTime RxDate { get; private set; }
        public ushort RxErrorTicks { get; private set; }
        public ushort RxStatusTicks { get; private set; }
        public ushort RxUnknownTicks { get; private set; }
        public ushort SystemID => _settings.SystemID;
        public TransportModes TransportMode => _settings.TransportMode;
        /// <summary>
        /// The ushort tick counters reach at most 65535 and are cleared by Reset.
        /// </summary>
        public ushort TxCmdTicks { get; private set; }
        public DateTime TxDate { get; private set; }
        public ushort ConnectingTicks { get; private set; }
        public string ConnectError { get; private set; }

        /// <summary>
        /// The firmware text is "model.version" (byte 17 then byte 16 of the discovery record).
        /// </summary>
        public SupervisorModels SupervisorFwModel { get; private set; }
        public ushort SupervisorFwVersion { get; private set; }
        /// <summary>
        /// Restarted by ConnectOk, so it measures time since the last successful connect.
        /// </summary>
        public Stopwatch ConnectStopWatch { get; } = new Stopwatch();
        public ulong RxTrafficLen { get; private set; }
        public ulong TxTrafficLen { get; private set; }

        private bool IsUsb => TransportMode == TransportModes.Serial || TransportMode == TransportModes.UsbLegacy;

        /// <summary>
        /// Connected, IsOpen, ConnectError, the firmware fields and the compatibility row are left
        /// as they are.
        /// </summary>
        public void Reset()
        {
            RxDate = DateTime.MinValue;
            TxDate = DateTime.MinValue;
            RxErrorTicks = 0;
            RxStatusTicks = 0;
            RxUnknownTicks = 0;
            TxCmdTicks = 0;
            ConnectingTicks = 0;
            RxTrafficLen = 0;
            TxTrafficLen = 0;
            deviceStatus = DeviceStatus.NotAvailable;
        }

        /// <summary>
        /// For example "3.120" sets model 3 and version 120. FirmwareVersion, the compatibility row
        /// and Available are set even when the text does not parse; then the previous model and
        /// version stay.
        /// </summary>
        public void VerifyFwVersMatch(string discoFwVersText)
        {
            FirmwareVersion = discoFwVersText;
            _compatible = FindCompatible(discoFwVersText);
            deviceStatus = DeviceStatus.Available;

            // Null becomes empty, which splits into one part and so skips the parse.
            var parts = (discoFwVersText ?? string.Empty).Split('.');
            if (parts.Length == 2 && byte.TryParse(parts[0], out var model) && ushort.TryParse(parts[1], out var version))
            {
                SupervisorFwModel = (SupervisorModels)model;
                SupervisorFwVersion = version;
            }
        }

        private static WatchmonCompatibleVersionItem FindCompatible(string fwVersText)
        {
            var items = WatchmonFwCompatibleVersionSource.Items;
            // An exact text match wins; null never matches, so it falls back to the first row with
            // no version, or null.
            return items.FirstOrDefault(x => x.FirmwareVersion == fwVersText && fwVersText != null)
                   ?? items.FirstOrDefault(x => string.IsNullOrEmpty(x.FirmwareVersion));
        }

        public void Increment_TxCmd()
        {
            TxCmdTicks++;
            TxDate = DateTime.Now;
        }

        public void Increment_TxTrafficLen(int payloadLength) => TxTrafficLen += (ulong)payloadLength;

        public void Increment_RxUnknown() => RxUnknownTicks++;

        public void Increment_RxStatus() => RxStatusTicks++;

        /// <summary>
        /// Called for every accepted packet, so it also stamps RxDate, which the watchdog reads.
        /// </summary>
        public void Increment_RxTrafficLen(int rxbytesLength)
        {
            RxTrafficLen += (ulong)rxbytesLength;
            // RxDate uses local time, like TxDate.
            RxDate = DateTime.Now;
        }

        public void Increment_RxError() => RxErrorTicks++;

        public void UpdateConnectError(string errorMessage)
        {
            // ConnectError stays until the next ConnectOk.
            ConnectError = errorMessage;
            IsOpen = false;
            Connected = false;
        }

        public void ConnectOk()
        {
            ConnectError = null;
            IsOpen = true;
            // Connected is not set here; callers set it where the link is confirmed.
            ConnectStopWatch.Restart();
        }

        /// <summary>
        /// MqttService adds one when starting the client and on each watchdog check while the
        /// started client is not connected.
        /// </summary>
        public void Increment_Connecting() => ConnectingTicks++;
    }
}
