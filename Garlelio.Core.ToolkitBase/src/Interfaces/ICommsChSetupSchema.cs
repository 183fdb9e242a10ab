/*
 * Communication setup per channel. CAN bus has a mode and three 32-bit addresses, each of CAN,
 * USB, Wifi UDP and MQTT has a flag to transmit broadcasts, and Wifi and MQTT also carry a
 * broadcast mode.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICommsChSetupSchema {

    CanbusModes CanbusMode { get; set; }
    bool CanbusTxBroadcast { get; set; }

    /// <summary>
    /// Addresses are uint, and the interface sets no narrower range than 32 bits.
    /// </summary>
    uint CanbusBaseAddr { get; set; }
    uint CanbusRemoteAddr { get; set; }
    uint CanbusGroupAddr { get; set; }

    bool UsbTxBroadcast { get; set; }

    WifiBroadcastModes WifiBroadcastMode { get; set; }
    bool WifiUdpTxBroadcast { get; set; }

    MqttBroadcastModes MqttBroadcastMode { get; set; }
    bool MqttTxBroadcast { get; set; }

    ushort SetupVers { get; set; }
}
