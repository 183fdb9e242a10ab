/*
 * Handles the licence exchange and firmware-update requests over a managed MQTT client.
 * PublishEnquiry starts the client, subscribes to the licence reply topic and writes a licence
 * enquiry through the hub writer. When a reply arrives, ProcessPayload turns its JSON into
 * MsgLicensing, stores the level, expiry and verification time in the toolkit settings, saves them
 * and unsubscribes from the same TopicReply. PublishDefault and StartFirmwareUpdate instead
 * enqueue JSON messages built by hand. TopicReply is the state the enquiry and the reply handler
 * share, so ProcessPayload relies on PublishEnquiry having set it.
 */
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Data.MQTT;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT
{
    public class MqttLicensing : IMqttLicensing
    {
        private readonly IMqttService _mqttService;
        private readonly IMqttSetupManager _mqttSetupManager;
        private readonly IHubTxWriter _hubTxWriter;
        private readonly IWatchMonToolkitSettings _settings;
        private readonly ISettingsManager _settingsManager;
        private readonly IConnectionMsgHeader _stats;
        private readonly IDataCache _data;

        public MqttLicensing(IMqttService mqttService,
            IMqttSetupManager mqttSetupManager,
            IHubTxWriter hubTxWriter,
            IWatchMonToolkitSettings settings,
            ISettingsManager settingsManager,
            IConnectionMsgHeader stats,
            IDataCache data)
        {
            _mqttService = mqttService;
            _mqttSetupManager = mqttSetupManager;
            _hubTxWriter = hubTxWriter;
            _settings = settings;
            _settingsManager = settingsManager;
            _stats = stats;
            _data = data;
        }

        public bool IsConnected => _mqttService.IsConnected;

        /// <summary>
        /// Serial number of the cached current user. PublishDefault and StartFirmwareUpdate put it
        /// in their JSON and topic, whereas PublishEnquiry uses the setup manager's serial number.
        /// </summary>
        public uint SerialNo => _data.CurrentUser.SerialNo;

        /// <summary>
        /// Assigned by PublishEnquiry only when StartAsync reports true, and read by ProcessPayload
        /// to unsubscribe. It is null until then.
        /// </summary>
        public string TopicReply { get; set; }

        public async Task PublishEnquiry()
        {
            // Returns early only when the client is neither connected nor started, so a started
            // client that is still connecting carries on.
            if (!_mqttService.Client.IsConnected &&
                !_mqttService.Client.IsStarted)
            {
                return;
            }

            try
            {
                // The subscription and TopicReply are set only when StartAsync reports true, but
                // the enquiry below is written either way.
                if (await _mqttService.StartAsync())
                {
                    TopicReply = _mqttSetupManager.TopicLicense;
                    await _mqttService.Client.SubscribeAsync(TopicReply, MqttQualityOfServiceLevel.AtMostOnce);
                }

                // Any exception from starting, subscribing or writing lands in the empty catch, so
                // the caller sees no failure.
                _hubTxWriter.WriteLicenseEnq(_mqttSetupManager.SerialNo);
            }
            catch (Exception)
            {
            }
        }

        public void ProcessPayload(byte[] buffer)
        {
            var payload = ParseLicensing(buffer);

            _settings.LicensingLevel = payload.Level;
            _settings.LicensingExpiryDate = payload.ExpiryDate;
            // The verification time is local time, taken when the reply is processed rather than
            // when it was sent.
            _settings.LicensingVerifyDate = DateTime.Now;
            _settingsManager.Save();

            // The unsubscribe task is not awaited, so this returns before the broker acknowledges
            // it.
            _mqttService.Client.UnsubscribeAsync(TopicReply);
        }

        public void PublishDefault()
        {
            // For serial 1234 the text reads { "SerialNo": 1234, "Level": 1, "Expiry": "<date one
            // year from today>T00:00:00Z", "By": "TK"  }, with the date written as year-month-day.
            var sb = new StringBuilder();
            sb.Append("{ \"SerialNo\": ");
            sb.AppendFormat("{0}, ",SerialNo);
            sb.Append("\"Level\": 1, ");
            sb.Append("\"Expiry\": ");
            sb.AppendFormat("\"{0:yyyy}-{0:MM}-{0:dd}T00:00:00Z\", ", DateTime.Now.AddYears(1));
            sb.Append("\"By\": \"TK\" ");
            sb.Append(" }");

            try
            {
                var topic = string.Format("BAT/{0}/license", SerialNo);
                // With the retain flag set, the broker keeps this as the last message on
                // BAT/<serial>/license, and a later subscriber to that topic receives it at once.
                var message = new MqttApplicationMessageBuilder()
                    .WithTopic(topic)
                    .WithPayload(sb.ToString())
                    .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce)
                    .WithRetainFlag(true)
                    .Build();

                // EnqueueAsync hands the message to the managed client's queue. Its task is not
                // awaited, so a failure after queuing does not reach the catch below.
                _mqttService.Client.EnqueueAsync(message);
            }
            catch (Exception)
            {
            }
        }

        public void StartFirmwareUpdate()
        {
            if (!_mqttService.Client.IsConnected &&
                !_mqttService.Client.IsStarted)
            {
                return;
            }

            try
            {
                // WMC is kept for any model the switch does not list. For example, Watchmon5 gives
                // WM5.
                var unitType = "WMC";
                switch (_stats.SupervisorFwModel)
                {
                    case SupervisorModels.Watchmon4:
                        unitType = "WM4";
                        break;
                    case SupervisorModels.Watchmon5:
                        unitType = "WM5";
                        break;
                    case SupervisorModels.Watchmon7:
                        unitType = "WM7";
                        break;
                    case SupervisorModels.Multimon8:
                        unitType = "MM8";
                        break;
                }

                var buildNo = "3.0.0";

                var sb = new StringBuilder();
                sb.Append("{ \"SerialNo\": ");
                sb.AppendFormat("{0}, ", SerialNo);
                sb.Append("\"Filename\": ");
                // With build 3.0.0 and a Watchmon5 the filename is sw/sw3.0.0/firmwareWM5.bin.
                sb.AppendFormat("\"sw/sw{0}/firmware{1}.bin\" ", buildNo, unitType);
                sb.Append("}");

                var topic = "Licensing/fwupdate";
                var message = new MqttApplicationMessageBuilder()
                    .WithTopic(topic)
                    .WithPayload(sb.ToString())
                    .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce)
                    .WithRetainFlag(false)
                    .Build();

                _mqttService.Client.EnqueueAsync(message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the JSON reply with DataContractJsonSerializer, then converts the Expiry text to
        /// ExpiryDate with DateTime.TryParse. If the text does not parse, ExpiryDate keeps its
        /// deserialized value. When an exception is thrown, the payload is returned with SerialNo
        /// set to 0.
        /// </summary>
        private MsgLicensing ParseLicensing(byte[] buffer)
        {
            var payload = new MsgLicensing();
            try
            {
                using (var stream = new MemoryStream(buffer))
                {
                    var settings = new DataContractJsonSerializerSettings();
                    var serializer = new DataContractJsonSerializer(typeof(MsgLicensing));

                    payload = serializer.ReadObject(stream) as MsgLicensing;

                    DateTime expiry = DateTime.MinValue;
                    if (DateTime.TryParse(payload.Expiry, out expiry))
                    {
                        payload.ExpiryDate = expiry;
                    }
                }
            }
            catch (Exception)
            {
                payload.SerialNo = 0;
            }

            return payload;
        }
    }
}
