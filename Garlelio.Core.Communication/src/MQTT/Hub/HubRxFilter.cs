/*
 * Filters shared MQTT traffic down to topics under "Hub/D/". It deserializes the user bat verify
 * and team bat add replies with DataContractJsonSerializer and raises each one as a typed event,
 * with this filter as sender. The constructor attaches the handler to the shared receive event.
 * Each message then passes through MessageReceived, which picks a parser by topic suffix. Failures
 * before parsing add to the connection header's receive error count, while failures during parsing
 * or inside event handlers are dropped without a trace.
 */
using System.Buffers;
using System;

using Garlelio.Core.Communication.MQTT.Interfaces;

using System.IO;
using System.Runtime.Serialization.Json;

using Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.RX;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    /// <summary>
    /// Processes payloads received by hub and extracts their contents, directing the appropriate data structure up to ui.
    /// </summary>
    public class HubRxFilter : MqttHubService, IHubRxFilter
    {
        /// <summary>
        /// Only incremented here, once for each error path in MessageReceived; its count is never
        /// read in this class.
        /// </summary>
        private readonly IConnectionMsgHeader _stats;

        public event EventHandler<MsgRespUsrBatVerify> ReceiveUsrBatVerify;
        public event EventHandler<MsgRespTeamBatAdd> ReceiveTeamBatAdd;

        /// <summary>
        /// Hooks into the shared receive event and counts failures on the connection header passed
        /// in.
        /// </summary>
        public HubRxFilter(IMqttService mqttService, IConnectionMsgHeader stats) : base(mqttService)
        {
            MqttService.ReceivePayloadHandle += OnReceivePayloadHandle;
            _stats = stats;
        }
        private void OnReceivePayloadHandle(MQTTnet.MqttApplicationMessageReceivedEventArgs args)
        {
            // Only topics under "Hub/D/" go further; all others belong to other listeners and are
            // not counted as errors.
            if (args.ApplicationMessage.Topic.StartsWith("Hub/D/"))
            {
                MessageReceived(args.ApplicationMessage);
            }
        }
        private void MessageReceived(MQTTnet.MqttApplicationMessage message)
        {
            try
            {
                var topic = message.Topic;
                // The payload sequence is copied into an array so that either parser can wrap it
                // in a MemoryStream.
                var rxbytes = message.Payload.ToArray();

                if (topic == null)
                {
                    _stats.Increment_RxError();
                    // Each throw in this block is caught below, and that catch increments again,
                    // so a null topic or payload adds two errors rather than one.
                    throw new ArgumentNullException();
                }

                if (rxbytes == null)
                {
                    _stats.Increment_RxError();
                    throw new ArgumentNullException();
                }


                // A "Hub/D/" topic with neither suffix falls through with no event and no error
                // count. The else branch runs only for topics that the receive handler would
                // already have filtered out.
                if (topic.StartsWith("Hub/D/"))
                {
                    if (topic.EndsWith("/team/bat/add"))
                    {
                        ParseTeamBatAdd(rxbytes);
                    }
                    else if (topic.EndsWith("/usr/bat/verify"))
                    {
                        ParseUsrBatVerify(rxbytes);
                    }
                }
                else
                {
                    _stats.Increment_RxError();
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception)
            {
                // Any exception escaping the block above adds one error. Both parsers catch their
                // own exceptions, so bad JSON never reaches this point.
                _stats.Increment_RxError();
            }
        }
    

        /// <summary>
        /// A payload that fails to parse is dropped without raising the event or counting an error.
        /// </summary>
        private void ParseUsrBatVerify(byte[] rxbytes)
        {
            MsgRespUsrBatVerify msg = new MsgRespUsrBatVerify();
            try
            {
                using (var ms = new MemoryStream(rxbytes))
                {
                     msg = (MsgRespUsrBatVerify)new DataContractJsonSerializer(typeof(MsgRespUsrBatVerify)).ReadObject(ms);
                    // Event handlers run inside the parser's try, so an exception thrown by a
                    // subscriber is swallowed along with deserialization errors.
                    OnReceivedMsg(msg);
                }
            }catch (Exception){}
        }

        private void ParseTeamBatAdd(byte[] rxbytes)
        {
            MsgRespTeamBatAdd msg = new MsgRespTeamBatAdd();
            try
            {
                using (var ms = new MemoryStream(rxbytes))
                {
                    msg = (MsgRespTeamBatAdd)new DataContractJsonSerializer(typeof(MsgRespTeamBatAdd)).ReadObject(ms);
                    OnReceivedMsg(msg);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Subclasses may override either overload to intercept a parsed reply before subscribers
        /// see it. The sender passed on is this filter, whereas the hub services in this document
        /// pass null.
        /// </summary>
        protected virtual void OnReceivedMsg(MsgRespUsrBatVerify msg)
        {
            ReceiveUsrBatVerify?.Invoke(this, msg);
        }

        protected virtual void OnReceivedMsg(MsgRespTeamBatAdd msg)
        {
            ReceiveTeamBatAdd?.Invoke(this, msg);
        }
    }
}
