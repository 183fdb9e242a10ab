/*
 * Stores a device's communication channel settings: the CAN bus mode and addresses, which links
 * (CAN bus, Wi-Fi UDP, USB, MQTT) broadcast, and the broadcast modes for Wi-Fi and MQTT. It is a
 * plain serializable property bag with no logic.
 */
using System;
using System.ComponentModel;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable()]
    public class CommsChSetupSchema : ICommsChSetupSchema
    {
        [DefaultValue(0)]
        public UInt16 SetupVers { set; get; }
        /// <summary>
        /// The three mode enums have no DefaultValue, so they are always written, starting at the
        /// enum's zero value.
        /// </summary>
        public CanbusModes CanbusMode { set; get; }
        [DefaultValue(0)]
        public UInt32 CanbusBaseAddr { set; get; }
        [DefaultValue(0)]
        public UInt32 CanbusRemoteAddr { set; get; }
        [DefaultValue(0)]
        public UInt32 CanbusGroupAddr { set; get; }
        [DefaultValue(false)]
        public bool CanbusTxBroadcast { set; get; }
        [DefaultValue(false)]
        public bool WifiUdpTxBroadcast { set; get; }
        [DefaultValue(false)]
        public bool UsbTxBroadcast { set; get; }
        public WifiBroadcastModes WifiBroadcastMode { set; get; }
        [DefaultValue(false)]
        public bool MqttTxBroadcast { set; get; }
        public MqttBroadcastModes MqttBroadcastMode { set; get; }

        [NonSerialized]
        internal readonly object thisLock = new();
    }
}
