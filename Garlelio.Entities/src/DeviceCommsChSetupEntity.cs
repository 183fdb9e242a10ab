/*
 * Holds communication-channel settings: a CAN bus mode with three uint addresses, per-channel
 * broadcast flags for CAN bus, Wi-Fi UDP, USB and MQTT, and broadcast mode enums for Wi-Fi and
 * MQTT.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Entities
{
    public class DeviceCommsChSetupEntity
    {
        public CanbusModes CanbusMode { get; set; }
        public uint CanbusBaseAddr { get; set; }
        public uint CanbusRemoteAddr { get; set; }
        public uint CanbusGroupAddr { get; set; }
        public bool CanbusTxBroadcast { get; set; }
        public bool WifiUdpTxBroadcast { get; set; }
        public bool UsbTxBroadcast { get; set; }
        public WifiBroadcastModes WifiBroadcastMode { get; set; }
        public bool MqttTxBroadcast { get; set; }
        public MqttBroadcastModes MqttBroadcastMode { get; set; }
    }
}
