/*
 * Contract for a hub account service with async logon, registration, verification, code-resend and
 * password-link requests, each tied to a session id, plus topic unsubscription and a
 * HubMessageReceived event carrying hub responses.
 */
using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.EventArgs;
using System;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IAuthHubService : IMqttHubService
    {
        event EventHandler<HubResponseEventArgs> HubMessageReceived;
        Task LogonAsync(string sessionId, UserLogonRequest param);
        Task RegisterAsync(string sessionId, UserRegistrationRequest param);
        Task VerifyAsync(string sessionId, UserRegistrationVerifyRequest param);
        Task ResendRegistrationCodeAsync(string sessionId, UserResendRegistrationCodeRequest param);
        Task SendForgotPasswordLinkAsync(string sessionId, UserForgotPasswordRequest param);
        Task UnsubscribeHubTopicsAsync(string sessionId);
    }
}
