/*
 * Account requests are Tasks with no result, so awaiting one covers only the sending. A caller
 * gets the reply only through an event or the forced-logout callback, and should attach it before
 * sending.
 */
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Rx;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using System;
using System.Threading.Tasks;

namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// Account requests sent through the hub; replies come back through the events.
    /// </summary>
    public interface IAuthManager : IManager
    {
        event EventHandler<UserLogonResponseEntity>? LoginMessageReceived;
        event EventHandler<UserRegistrationResponseEntity>? RegistrationMessageReceived;
        event EventHandler<UserRegistrationVerifyResponseEntity>? RegistrationVerifyMessageReceived;
        event EventHandler<UserResendRegistrationCodeResponseEntity>? ResendRegistrationCodeMessageReceived;
        /// <summary>
        /// Typed with the base response entity and, unlike the other events, declared without a
        /// nullable annotation.
        /// </summary>
        event EventHandler<ResponseEntityBase> ForgotPasswordMessagedReceived;

        /// <summary>
        /// A settable delegate, not an event: assigning it replaces any earlier handler, and it may
        /// be null.
        /// </summary>
        Action<UserForcedLogoutResponse>? UserForcedLogoutReceived { get; set; }

        Task LogonAsync(UserLogonRequestEntity entity);
        Task RegisterAsync(UserRegistrationRequestEntity entity);
        Task VerifyAsync(UserRegistrationVerifyRequestEntity entity);
        Task ResendRegistrationCodeAsync(UserResendRegistrationCodeRequestEntity entity);
        Task SendForgotPasswordLinkAsync(UserForgotPasswordRequestEntity entity);
        Task UnsubscribeHubTopicsAsync();
    }
}
