/*
 * Logon reply, carrying the user id, email and a nullable array of role names.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class UserLogonResponse : ResponseBase
    {
        public string? UserId { get; set; }
        public string? Email { get; set; }
        public string[]? Roles { get; set; }
    }
}
