/*
 * Holds one nearby Wi-Fi access point entry: an ID, signal strength, security type byte, SSID and
 * the time it was collected; Clear copies a default instance over it.
 */
using Garlelio.Core.ToolkitBase.Data.Extension;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class WifiNearbyApSchema : SchemaNotify, Interfaces.IWifiNearbyApSchema
    {
        private ushort _id;
        private sbyte _rssi;
        private byte _secType;
        private string _ssid = string.Empty;
        private DateTime _collectRxTime = DateTime.MinValue;
        public readonly object thisLock = new();

        /// <summary>
        /// Property names are passed to SetField as string literals, so renaming a property means
        /// updating its string too.
        /// </summary>
        public ushort ID { get => _id; set => SetField(ref _id, value, "ID"); }
        public sbyte Rssi { get => _rssi; set => SetField(ref _rssi, value, "Rssi"); }
        public byte SecType { get => _secType; set => SetField(ref _secType, value, "SecType"); }
        public string Ssid { get => _ssid; set => SetField(ref _ssid, value, "Ssid"); }
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value, "CollectRxTime"); }
        public void Clear()
        {
            WifiNearbyApSchema o_resetToDefault = new();
            this.Copy(o_resetToDefault);
            CollectRxTime = DateTime.MinValue;
        }
    }
}
