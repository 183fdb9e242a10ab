/*
 * Declares the comms channel setup: a CAN bus mode and three uint addresses, plus broadcast flags
 * for CAN bus, Wi-Fi UDP, USB and MQTT. Only Wi-Fi and MQTT also carry a broadcast mode enum.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceCommsChSetupDto
{
    CanbusModes CanbusMode { get; set; }
    uint CanbusBaseAddr { get; set; }
    uint CanbusRemoteAddr { get; set; }
    uint CanbusGroupAddr { get; set; }
    bool CanbusTxBroadcast { get; set; }
    bool WifiUdpTxBroadcast { get; set; }
    bool UsbTxBroadcast { get; set; }
    WifiBroadcastModes WifiBroadcastMode { get; set; }
    bool MqttTxBroadcast { get; set; }
    MqttBroadcastModes MqttBroadcastMode { get; set; }
}
