/*
 * Registration verification reply, adding only the user id to Status and Message.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class UserRegistrationVerifyResponse : ResponseBase
    {
        public string? UserId { get; set; }
    }
}
