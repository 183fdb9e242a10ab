/*
 * Sends team list, add, edit and remove requests for a session through the shared hub client, and
 * turns the hub's replies into HubMessageReceived events. The constructor attaches a handler to
 * the shared receive event. That handler matches each topic by its ending, deserializes the
 * payload into the matching response type and raises the event with that topic. The request
 * methods forward their parameters to the base SendHubAsync under the same path constants, so a
 * request and the reply it expects share one path. UnsubscribeHubTopicsAsync drops the reply
 * subscriptions for those paths but leaves the receive handler attached.
 */
using System.Buffers;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Constants;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.EventArgs;

using MQTTnet;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    public class TeamHubService : MqttHubService, ITeamHubService
    {
        /// <summary>
        /// Raised for every recognised reply with a null sender. Handlers tell replies apart by
        /// Topic and cast Payload to the response type that matches that topic's path.
        /// </summary>
        public event EventHandler<HubResponseEventArgs> HubMessageReceived;
        public TeamHubService(IMqttService mqttService) : base(mqttService)
        {
            // No handler is detached anywhere in this class, so each instance keeps receiving
            // every payload from the shared service, including payloads meant for other listeners.
            MqttService.ReceivePayloadHandle += OnReceivePayloadHandle;
        }
        private void OnReceivePayloadHandle(MqttApplicationMessageReceivedEventArgs args)
        {
            var topic = args.ApplicationMessage.Topic;

            // Only the first matching suffix is handled, so the order of these checks decides
            // which branch wins when two paths share an ending. Topics that match none of the four
            // are ignored without error.
            if (topic.EndsWith(CmdTopics.HubTeamListPath))
            {
                var response = MqttService.DeserializeJsonPayload<TeamListResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
            else if(topic.EndsWith(CmdTopics.HubTeamAddPath))
            {
                var response = MqttService.DeserializeJsonPayload<TeamAddResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
            else if(topic.EndsWith(CmdTopics.HubTeamEditPath))
            {
                var response = MqttService.DeserializeJsonPayload<TeamEditResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
            else if(topic.EndsWith(CmdTopics.HubTeamRemovePath))
            {
                var response = MqttService.DeserializeJsonPayload<TeamRemoveResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
        }
        /// <summary>
        /// Any exception from sending is written to the console and swallowed, so the returned task
        /// completes normally and the caller sees no failure. These four methods use the
        /// two-argument SendHubAsync overload, unlike the device pick and ping requests.
        /// </summary>
        public async Task GetTeamsAsync(string sessionId, TeamListRequest param)
        {
            try
            {
               await SendHubAsync(sessionId, CmdTopics.HubTeamListPath, param);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public async Task AddTeamAsync(string sessionId, TeamAddRequest param)
        {
            try
            {
               await SendHubAsync(sessionId, CmdTopics.HubTeamAddPath, param);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public async Task EditTeamAsync(string sessionId, TeamEditRequest param)
        {
            try
            {
               await SendHubAsync(sessionId, CmdTopics.HubTeamEditPath, param);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public async Task RemoveTeamAsync(string sessionId, TeamRemoveRequest param)
        {
            try
            {
               await SendHubAsync(sessionId, CmdTopics.HubTeamRemovePath, param);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// The list mirrors the four paths matched in the receive handler, so a path added there
        /// must be added here to be unsubscribed too.
        /// </summary>
        public async Task UnsubscribeHubTopicsAsync(string sessionId)
        {
            var topics = new List<string>
            {
                CmdTopics.HubTeamListPath,
                CmdTopics.HubTeamAddPath,
                CmdTopics.HubTeamEditPath,
                CmdTopics.HubTeamRemovePath
            };

            await UnsubscribeHubSubscriptionsAsync(sessionId, topics);
        }
    }
}
