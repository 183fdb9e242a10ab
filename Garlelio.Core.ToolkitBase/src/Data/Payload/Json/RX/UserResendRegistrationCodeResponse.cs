/*
 * Reply to a resend of the registration code, adding only the user id.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class UserResendRegistrationCodeResponse : ResponseBase
    {
        public string? UserId { get; set; }
    }
}
