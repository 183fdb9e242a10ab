/*
 * Forced-logout reply. ResponseBase is qualified as RX because this class sits in the Rx
 * namespace, which differs only in case.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.Rx
{
    public class UserForcedLogoutResponse : RX.ResponseBase
    {
        public string? UserId { get; set; }
        public string? Email { get; set; }
    }
}
