/*
 * One nearby Wifi access point: ID, Ssid, Rssi, SecType byte and receive time.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IWifiNearbyApSchema
    {
        DateTime CollectRxTime { get; set; }

        ushort ID { get; set; }

        sbyte Rssi { get; set; }

        byte SecType { get; set; }

        string Ssid { get; set; }
    }
}
