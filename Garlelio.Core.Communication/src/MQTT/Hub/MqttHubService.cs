/*
 * Base class for hub services: publishes a JSON request and subscribes to its reply topic, both
 * built from the session ID and a path. It also unsubscribes a session's topics. Derived services
 * share the MqttService instance.
 */
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Constants;

using MQTTnet;
using MQTTnet.Extensions.ManagedClient;

using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    public class MqttHubService
    {
        protected readonly IMqttService MqttService;

        public MqttHubService(IMqttService mqttService)
        {
            MqttService = mqttService;
        }
        public async Task SendHubAsync<T>(string sessionId, string path, T param)
        {
            await SendHubAsync(sessionId, path, false, param);
        }
        /// <summary>
        /// Both topics share the session/path tail. The publish topic always uses BaseHub(true),
        /// and the subscription uses BaseHub(transmit); with transmit true the two topics are the
        /// same. If StartAsync returns false, nothing is subscribed or sent, and no error is
        /// raised.
        /// </summary>
        public async Task SendHubAsync<T>(string sessionId, string path, bool transmit, T param)
        {
            var sessionPath = CmdTopics.AppendPath(sessionId, path);
            var subscriptionPath = CmdTopics.AppendPath(CmdTopics.BaseHub(transmit), sessionPath);
            var publishPath = CmdTopics.AppendPath(CmdTopics.BaseHub(true), sessionPath);

            if (await MqttService.StartAsync())
            {
                // The subscription is made before the request is queued, so a quick reply is not
                // missed.
                await MqttService.Client.SubscribeAsync(subscriptionPath);
                var json = JsonSerializer.Serialize(param);
                var message = new MqttApplicationMessageBuilder()
               .WithTopic(publishPath)
               .WithPayload(json)
               .WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce).Build();

                await MqttService.Client.EnqueueAsync(message);
            }
        }
      
        /// <summary>
        /// The caller's list is changed in place: each path becomes the full receive-side topic
        /// under BaseHub(false)/sessionId. This matches subscriptions made with transmit false.
        /// Nothing happens unless the client is a started managed client.
        /// </summary>
        public async Task UnsubscribeHubSubscriptionsAsync(string sessionId, List<string> topics)
        {
            if (MqttService.Client is IManagedMqttClient client && client.IsStarted)
            {
                var basePath = CmdTopics.AppendPath(CmdTopics.BaseHub(false), sessionId);
                for (int i = 0; i < topics.Count; i++)
                {
                    topics[i] = CmdTopics.AppendPath(basePath, topics[i]);
                }
                await MqttService.Client.UnsubscribeAsync(topics);
            }
        }
    }
}
