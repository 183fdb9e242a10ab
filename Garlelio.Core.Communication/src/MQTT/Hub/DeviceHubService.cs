/*
 * Sends team device requests (list, add, remove, pick, ping) as JSON over hub topics, and turns
 * incoming replies for list, add and remove into HubMessageReceived events. The constructor hooks
 * the handler into the shared MQTT service, so every received message passes through
 * OnReceivePayloadHandle, which picks a response type by topic suffix. The send methods catch
 * every exception and write it to the console, so callers see no failures and learn of results
 * only through the event. Pick and ping are sent with transmit set to true, and list, add and
 * remove with false. This choice decides which hub base the reply subscription uses.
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
    public class DeviceHubService : MqttHubService, IDeviceHubService
    {
        /// <summary>
        /// Raised with a null sender. Payload holds the deserialized response object, whose type
        /// depends on the topic.
        /// </summary>
        public event EventHandler<HubResponseEventArgs> HubMessageReceived;
        public DeviceHubService(IMqttService mqttService) : base(mqttService)
        {
            MqttService.ReceivePayloadHandle += OnReceivePayloadHandle;
        }
        /// <summary>
        /// Matching uses the end of the topic, so the hub base and session segments in front are
        /// ignored. The first matching branch wins. Topics that match none of the three paths, such
        /// as pick or ping replies, are dropped without raising the event.
        /// </summary>
        private void OnReceivePayloadHandle(MqttApplicationMessageReceivedEventArgs args)
        {
            var topic = args.ApplicationMessage.Topic;

            if (topic.EndsWith(CmdTopics.HubTeamDeviceListPath))
            {
                // The payload bytes are copied into an array for the deserializer. Each branch
                // deserializes to the response type that belongs to its path.
                var response = MqttService.DeserializeJsonPayload<TeamDeviceListResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
            else if (topic.EndsWith(CmdTopics.HubTeamDeviceAddPath))
            {
                var response = MqttService.DeserializeJsonPayload<TeamDeviceAddResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
            else if (topic.EndsWith(CmdTopics.HubTeamDeviceRemovePath))
            {
                var response = MqttService.DeserializeJsonPayload<TeamDeviceRemoveResponse>(args.ApplicationMessage.Payload.ToArray());
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
        }
        /// <summary>
        /// Sent with transmit false, so the reply subscription uses the receive-side base. The list
        /// reply is then handled by the first branch of the handler above.
        /// </summary>
        public async Task GetDevicesAsync(string sessionId, TeamDeviceListRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubTeamDeviceListPath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public async Task AddDevicesToTeamAsync(string sessionId, TeamDeviceAddRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubTeamDeviceAddPath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public async Task RemoveDevicesToTeamAsync(string sessionId, TeamDeviceRemoveRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubTeamDeviceRemovePath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// With transmit true, the subscription and the publish use the same topic. No branch of
        /// the handler routes this path to the event.
        /// </summary>
        public async Task BatPickAsync(string sessionId, ToolkitBase.Data.Payload.Json.Tx.TeamBatPick param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubTeamDevicePick, true, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public async Task BatPingAsync(string sessionId, ToolkitBase.Data.Payload.Json.Tx.TeamBatPingRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubTeamDevicePing, true, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// A new list is built on each call because UnsubscribeHubSubscriptionsAsync rewrites its
        /// entries in place into full topics. Only the three receive-side paths are covered.
        /// </summary>
        public async Task UnsubscribeHubTopicsAsync(string sessionId)
        {
            var topics = new List<string>
            {
                CmdTopics.HubTeamDeviceListPath,
                CmdTopics.HubTeamDeviceAddPath,
                CmdTopics.HubTeamDeviceRemovePath
            };

            await UnsubscribeHubSubscriptionsAsync(sessionId, topics);
        }
    }
}
