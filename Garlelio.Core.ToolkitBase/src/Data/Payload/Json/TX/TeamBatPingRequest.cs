/*
 * Team device ping request. It includes the client's UTC time as text.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.Tx
{
    public class TeamBatPingRequest {
        public string? UserId { get; set; }
        public int TeamId { get; set; }
        public int SerialNo { get; set; }
        public string? App { get; set; }
        public string? IPAdr { get; set; }
        public string? ClientUtc { get; set; }
    }
}
