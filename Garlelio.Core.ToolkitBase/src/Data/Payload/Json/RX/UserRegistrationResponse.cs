/*
 * Registration reply, returning the user id and email with Status and Message.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class UserRegistrationResponse : ResponseBase
    {
        public string? UserId { get; set; }
        public string? Email { get; set; }
    }
}
