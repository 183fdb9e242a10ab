/*
 * Keeps one communications setup row in a table named after the class: the CAN bus mode and
 * addresses, plus per-channel broadcast switches and modes for CAN, Wi-Fi UDP, USB and MQTT. Map
 * sends the copy through the interface's Map.
 */
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    public class DeviceCommsChSetupDto : DataObjectBase, IDeviceCommsChSetupDto
    {
        [PrimaryKey]
        public override int Id { set; get; }

        public CanbusModes CanbusMode { set; get; }
        public uint CanbusBaseAddr { set; get; }
        public uint CanbusRemoteAddr { set; get; }
        public uint CanbusGroupAddr { set; get; }
        public bool CanbusTxBroadcast { set; get; }
        public bool WifiUdpTxBroadcast { set; get; }
        public bool UsbTxBroadcast { set; get; }
        public WifiBroadcastModes WifiBroadcastMode { set; get; }
        public bool MqttTxBroadcast { set; get; }
        public MqttBroadcastModes MqttBroadcastMode { set; get; }

        /// <summary>
        /// Passes this row as the argument to the given object's Map.
        /// </summary>
        public void Map(IDeviceCommsChSetupDto dto)
        {
            dto.Map(this);
        }
    }
}
