/*
 * Checks that a device reached over MQTT reports the cloud key and system ID the caller expects,
 * and records its firmware and hardware versions. Init must run first to create Info and
 * verifyItem. Enquiry stores the expected device, clears KeyMatched and subscribes to
 * BAT/<serial>/info. ProcessPayload then parses the JSON reply into Info, updates the version
 * fields in the cached system setup, sets KeyMatched on a match, unsubscribes from that topic and
 * raises cloudKeyReceived. Handlers read KeyMatched after the event to learn the outcome.
 */
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Data.MQTT;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings.Types;
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using System;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Garlelio.Core.Communication.MQTT
{
    public class MqttRxVerifyCloudKey : IMqttRxVerifyCloudKey
    {
        private readonly IConnectionBroker _connectionBroker;
        private readonly IMqttService _mqttService;
        private readonly IDataCache _dataCache;
        private readonly IConnectionMsgHeader _stats;

        public MqttRxVerifyCloudKey(IConnectionBroker connectionBroker,
            IMqttService mqttService,
            IDataCache dataCache,
            IConnectionMsgHeader stats)
        {
            _connectionBroker = connectionBroker;
            _mqttService = mqttService;
            _dataCache = dataCache;
            _stats = stats;
        }

        /// <summary>
        /// Info and verifyItem are assigned only here, so Enquiry and ProcessPayload need Init to
        /// have run first.
        /// </summary>
        internal void Init()
        {
            Info = new MsgDeviceInfo();
            verifyItem = new MqttDeviceItem();
        }

        public IManagedMqttClient Client => _mqttService.Client;

        public bool KeyMatched { get; private set; } = false;

        public MsgDeviceInfo Info { get; private set; }

        public MqttDeviceItem verifyItem { get; private set; }

        public uint SerialNo { get; private set; } = 0;

        public string TopicEnquiry { get; set; }

        public event EventHandler cloudKeyReceived;

        private void OnCloudKeyReceived()
        {
            if (cloudKeyReceived != null)
            {
                cloudKeyReceived.Invoke(this, EventArgs.Empty);
            }
        }

        public void Enquiry(IMqttDeviceItem device)
        {
            // Returns when the client is not connected, leaving KeyMatched, SerialNo and
            // TopicEnquiry at their earlier values.
            if (!Client.IsConnected)
            {
                return;
            }

            try
            {
                // ProcessPayload later compares verifyItem's CloudKey and SystemID with the reply.
                // KeyMatched is reset so that a match from an earlier device cannot carry over.
                MqttDeviceItem.Copy(verifyItem, device);
                KeyMatched = false;
                SerialNo = device.SerialNo;
                // Serial 1234 gives BAT/1234/info. ProcessPayload unsubscribes from this stored
                // topic.
                TopicEnquiry = string.Format("BAT/{0}/info", device.SerialNo);

                Client.SubscribeAsync(TopicEnquiry, MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception)
            {
            }
        }

        public void ProcessPayload(byte[] buffer)
        {
            var payload = Parse(buffer);

            Info.HW = payload.HW;
            Info.FW = payload.FW;
            Info.SYS = payload.SYS;
            Info.CloudKey = payload.CloudKey;

            // The firmware text must have three dot parts: 3.0.12 gives BuildNo 12 and
            // FirmwareVers (3<<8)+0 = 768, which is 0x0300. Both are written only when the build
            // number has changed. After a failed parse FW is empty, so Split yields one element
            // and this block is skipped.
            var FWs = payload.FW.Split('.');
            if (FWs != null && FWs.Length == 3)
            {
                var buildNo = ushort.Parse(FWs[2]);
                if (_dataCache.SystemSetup.BuildNo != buildNo)
                {
                    _dataCache.SystemSetup.BuildNo = buildNo;
                    _dataCache.SystemSetup.FirmwareVers = (ushort)((int.Parse(FWs[0])<<8) + int.Parse(FWs[1]));
                }
            }

            // Hardware text 2.1.5 gives HardwareVers (2<<8)+1 = 513 and HwBatchNo 5, while 2.1
            // sets only HardwareVers.
            var HWs = payload.HW.Split('.');
            if (HWs != null)
            {
                if (HWs.Length >= 2)
                {
                    _dataCache.SystemSetup.HardwareVers = (ushort)((int.Parse(HWs[0]) << 8) + int.Parse(HWs[1]));
                }
                if (HWs.Length == 3)
                {
                    _dataCache.SystemSetup.HwBatchNo = ushort.Parse(HWs[2]);
                }
            }

            _stats.VerifyFwVersMatch(_dataCache.SystemSetup.FirmWareVersToString());

            // Both the key and the system ID must match, otherwise KeyMatched stays false. The
            // event below is raised either way.
            if (verifyItem.CloudKey == Info.CloudKey &&
                verifyItem.SystemID == Info.SYS)
            {
                KeyMatched = true;
            }

            Client.UnsubscribeAsync(TopicEnquiry);
            OnCloudKeyReceived();
        }

        /// <summary>
        /// If deserialization throws, the returned payload has empty strings and SYS 0, which
        /// leaves the version updates in ProcessPayload skipped.
        /// </summary>
        private MsgDeviceInfo Parse(byte[] buffer)
        {
            var payload = new MsgDeviceInfo();
            try
            {
                using (var stream = new MemoryStream(buffer))
                {
                    var settings = new DataContractJsonSerializerSettings();
                    var serializer = new DataContractJsonSerializer(typeof(MsgDeviceInfo));

                    payload = serializer.ReadObject(stream) as MsgDeviceInfo;
                }
            }
            catch (Exception)
            {
                payload.HW = string.Empty;
                payload.FW = string.Empty;
                payload.SYS = 0;
                payload.CloudKey = string.Empty;
            }

            return payload;
        }
    }

    public class MsgDeviceInfo
    {
        public string HW { get; set; }
        public string FW { get; set; }
        public ushort SYS { get; set; }
        public string CloudKey { get; set; }
    }
}
