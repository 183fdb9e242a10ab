/*
 * Sends the hub's user-account requests (logon, registration, verification, code resend and
 * forgotten password) over the shared MQTT service, and turns incoming replies into typed
 * HubMessageReceived events. Each request goes through the base class's SendHubAsync with a
 * session id and its path. Every message the MQTT service receives passes through
 * OnReceivePayloadHandle, which picks a response type by the topic's ending path. Logon also
 * subscribes to that session's forced-logout topic, and UnsubscribeHubTopicsAsync hands the five
 * request paths to the base class to drop.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Constants;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.EventArgs;
using MQTTnet;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    public class AuthHubService : MqttHubService, IAuthHubService
    {
        /// <summary>
        /// Raised with a null sender, carrying the full topic and the deserialized response.
        /// </summary>
        public event EventHandler<HubResponseEventArgs> HubMessageReceived;

        public AuthHubService(IMqttService mqttService) : base(mqttService)
        {
            // This handler sees every message the shared MQTT service receives, not only hub
            // replies, so the topic checks below filter them.
            MqttService.ReceivePayloadHandle += OnReceivePayloadHandle;
            // A remembered user is not logged on again after a restart, so this process's session listens for the forced logout from the start.
            MqttService.Client.SubscribeAsync(CmdTopics.AppendPath(CmdTopics.AppendPath(CmdTopics.BaseHub(false), SessionIdMaker.SessionID), CmdTopics.HubUserForcedLogoutPath));
        }

        private void OnReceivePayloadHandle(MqttApplicationMessageReceivedEventArgs args)
        {
            var topic = args.ApplicationMessage.Topic;
            // Stays null when the topic ends in none of the six paths, and then nothing is raised.
            ResponseBase response = null;

            // The checks run in order and the first matching ending wins, so a path that is a
            // suffix of a later one would take that later path's messages.
            if (topic.EndsWith(CmdTopics.HubUserLogonPath))
                response = MqttService.DeserializeJsonPayload<UserLogonResponse>(args.ApplicationMessage.Payload.ToArray());
            else if (topic.EndsWith(CmdTopics.HubUserRegistrationPath))
                response = MqttService.DeserializeJsonPayload<UserRegistrationResponse>(args.ApplicationMessage.Payload.ToArray());
            else if (topic.EndsWith(CmdTopics.HubUserRegistrationVerificationPath))
                response = MqttService.DeserializeJsonPayload<UserRegistrationVerifyResponse>(args.ApplicationMessage.Payload.ToArray());
            else if (topic.EndsWith(CmdTopics.HubUserResendRegistrationCodePath))
                response = MqttService.DeserializeJsonPayload<UserResendRegistrationCodeResponse>(args.ApplicationMessage.Payload.ToArray());
            else if (topic.EndsWith(CmdTopics.HubUserForgotPasswordPath))
                response = MqttService.DeserializeJsonPayload<ResponseBase>(args.ApplicationMessage.Payload.ToArray());
            else if (topic.EndsWith(CmdTopics.HubUserForcedLogoutPath))
                response = MqttService.DeserializeJsonPayload<ToolkitBase.Data.Payload.Json.Rx.UserForcedLogoutResponse>(args.ApplicationMessage.Payload.ToArray());

            if (response != null)
            {
                HubMessageReceived?.Invoke(null, new HubResponseEventArgs
                {
                    Topic = topic,
                    Payload = response
                });
            }
        }

        /// <summary>
        /// Also listens for the hub's forced logout of this session.
        /// </summary>
        public async Task LogonAsync(string sessionId, UserLogonRequest param)
        {
            // A failed send or subscribe is written to the console and swallowed, so the returned
            // task still completes normally.
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubUserLogonPath, param);
                // Built like the constructor's subscription, but from the passed session id
                // instead of SessionIdMaker.SessionID.
                var forcedOut = CmdTopics.AppendPath(CmdTopics.AppendPath(CmdTopics.BaseHub(false), sessionId), CmdTopics.HubUserForcedLogoutPath);
                // Subscribed only after the logon request was sent, and if sending throws, this
                // step is skipped.
                await MqttService.Client.SubscribeAsync(forcedOut);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same send-and-swallow shape as LogonAsync, without the extra subscription; a message on
        /// this path is raised with a UserRegistrationResponse.
        /// </summary>
        public async Task RegisterAsync(string sessionId, UserRegistrationRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubUserRegistrationPath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public async Task VerifyAsync(string sessionId, UserRegistrationVerifyRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubUserRegistrationVerificationPath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public async Task ResendRegistrationCodeAsync(string sessionId, UserResendRegistrationCodeRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubUserResendRegistrationCodePath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// A message on this path is read as a plain ResponseBase, with no request-specific fields.
        /// </summary>
        public async Task SendForgotPasswordLinkAsync(string sessionId, UserForgotPasswordRequest param)
        {
            try
            {
                await SendHubAsync(sessionId, CmdTopics.HubUserForgotPasswordPath, param);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public async Task UnsubscribeHubTopicsAsync(string sessionId)
        {
            // The forced-logout path is not in this list, so that subscription outlives this call.
            var topics = new List<string>
            {
                CmdTopics.HubUserLogonPath,
                CmdTopics.HubUserRegistrationPath,
                CmdTopics.HubUserRegistrationVerificationPath,
                CmdTopics.HubUserResendRegistrationCodePath,
                CmdTopics.HubUserForgotPasswordPath
            };

            await UnsubscribeHubSubscriptionsAsync(sessionId, topics);
        }
    }
}
