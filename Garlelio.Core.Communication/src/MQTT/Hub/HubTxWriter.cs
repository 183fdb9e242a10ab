/*
 * Serializes hub request messages with DataContractJsonSerializer and queues them on the managed
 * MQTT client. The topics come from a format string filled with the current user's session ID.
 * Each Write overload fixes a topic format and contract type and hands off to Transmit. Transmit
 * starts the MQTT service when the client is neither connected nor started, then enqueues the JSON
 * at QoS 0. The Write overloads discard Transmit's task, so they return before the message is
 * queued, and any failure is lost. WritePing awaits the send, though Transmit still swallows its
 * errors.
 */
using System;

using Garlelio.Core.Communication.MQTT.Interfaces;

using System.IO;
using System.Runtime.Serialization.Json;

using Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.TX;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Tx;
using Garlelio.Core.ToolkitBase.Interfaces;

using MQTTnet;
using MQTTnet.Protocol;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    /// <summary>
    /// Queues json payload, and manages its initial transmission, and serves re-transmissions when needed. 
    /// </summary>
    public class HubTxWriter : IHubTxWriter
    {
        /// <summary>
        /// Used only by the constructor to fetch its details eagerly.
        /// </summary>
        private readonly IWhatIsMyAgent _whatIsMyAgent;
        private readonly IDeviceMqttService _deviceMqttService;
        private readonly IConnectionBroker _broker;
        private readonly IMqttService _mqttService;
        /// <summary>
        /// Supplies CurrentUser: its session ID fills every topic, and its user, team and serial
        /// fields fill the ping.
        /// </summary>
        private readonly IDataCache _dataCache;
        private readonly IMqttSetupManager _mqttSetupManager;

        public HubTxWriter(IDeviceMqttService deviceMqttService,
            IConnectionBroker broker, IMqttService mqttService,
            IDataCache dataCache, IWhatIsMyAgent whatIsMyAgent, IMqttSetupManager mqttSetupManager)
        {
            _whatIsMyAgent = whatIsMyAgent;
            _deviceMqttService = deviceMqttService;
            _broker = broker;
            _mqttService = mqttService;
            _dataCache = dataCache;
            _mqttSetupManager = mqttSetupManager;

            // Force retrieving details early on
            _whatIsMyAgent.GetDetails(true);
        }

        /// <summary>
        /// The topicFormat holds one {0} placeholder for the session ID. For example,
        /// "Hub/C/{0}/team/bat/add" with session "abc" becomes "Hub/C/abc/team/bat/add". Every
        /// exception, including a missing CurrentUser or a failed start, is swallowed here.
        /// </summary>
        private async Task Transmit(string topicFormat, Type type, object msg)
        {
            try
            {
                // A client that is started but not yet connected is left as it is, and the message
                // is still enqueued for the managed client to deliver.
                if (_mqttService.Client.IsConnected == false && _mqttService.Client.IsStarted == false)
                {
                    await _mqttService.StartAsync();
                }


                var topic = string.Format(topicFormat, _dataCache.CurrentUser.SessionID);
                // The serializer is built for the declared type that is passed in, so the message
                // is written by that type's data contract.
                var ser = new DataContractJsonSerializer(type);
                string jsonString;
                using (var stream = new MemoryStream())
                {
                    ser.WriteObject(stream, msg);
                    // The stream is rewound after writing; without this the reader would start at
                    // the end and return an empty string.
                    stream.Position = 0;
                    using (var sr = new StreamReader(stream))
                    {
                        jsonString = await sr.ReadToEndAsync();
                    }
                }

                var message = new MqttApplicationMessageBuilder()
               .WithTopic(topic)
               .WithPayload(jsonString)
               .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce).Build();

                // Enqueueing hands the message to the managed client's queue; publishing happens
                // later, on the client's side.
                await _mqttService.Client.EnqueueAsync(message);
            }
            catch (Exception)
            {
                // ignored
            }
        }
        public void Write(MsgRqstTeamBatAdd msg)
        {
            var topicFormat = "Hub/C/{0}/team/bat/add";
            var type = typeof(MsgRqstTeamBatAdd);
            // Not awaited: the call returns at once, and any error stays inside Transmit.
            Transmit(topicFormat, type, msg);
        }

        public void Write(MsgRqstUsrBatVerify msg)
        {
            var topicFormat = "Hub/C/{0}/usr/bat/verify";
            var type = typeof(MsgRqstUsrBatVerify);
            Transmit(topicFormat, type, msg);
        }
        /// <summary>
        /// Sends serial number of paired device to Hub
        /// </summary>
        /// <param name="msg"></param>
        private void Write(MsgRqstLicenseEnq msg)
        {
            var topicFormat = "Hub/C/{0}/lic/enq";
            var type = typeof(MsgRqstLicenseEnq);
            Transmit(topicFormat, type, msg);
        }
        /// <summary>
        /// Write team device ping request
        /// </summary>
        /// <param name="msg"></param>
        internal void Write(TeamBatPingRequest msg)
        {
            var topicFormat = "Hub/C/{0}/team/bat/ping";
            var type = typeof(TeamBatPingRequest);
            Transmit(topicFormat, type, msg);
        }
        /// <summary>
        /// Fills the ping from the current user and stamps it with the UTC time to whole seconds,
        /// with literal T and Z characters. The cast lines run outside Transmit's try block, so an
        /// exception they throw reaches the caller.
        /// </summary>
        public async Task WritePing()
        {
            var msg = new TeamBatPingRequest();
            msg.UserId = _dataCache.CurrentUser.UserID;
            msg.TeamId = (int)_dataCache.CurrentUser.TeamID;
            msg.SerialNo = (int)_dataCache.CurrentUser.SerialNo;
            msg.ClientUtc = $"{DateTime.UtcNow:yyyy-MM-ddTHH:mm:ssZ}";

            var topicFormat = "Hub/C/{0}/team/bat/ping";
            var type = typeof(TeamBatPingRequest);
            await Transmit(topicFormat, type, msg);
        }

        /// <summary>
        /// Asks the hub for license details of the given serial number. The app ID and IP text come
        /// from the setup manager, and the reply is asked to include the "hub" and "broker" fields.
        /// It is sent fire-and-forget through the private Write overload.
        /// </summary>
        public void WriteLicenseEnq(uint serialNo)
        {
            var msg = new MsgRqstLicenseEnq();
            msg.SerialNo = serialNo;
            msg.AppID = _mqttSetupManager.AppId;
            msg.IPAdr = _mqttSetupManager.IpAdrText;
            msg.CredentialsAddIfNew = 1;
            msg.Fields = new System.Collections.Generic.List<string> { "hub", "broker" };
            Write(msg);
        }
    }
}
