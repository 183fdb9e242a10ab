/*
 * Request to remove a team, identified by user and team id.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class TeamRemoveRequest {
        public string? UserId { get; set; }
        public int TeamId { get; set; }
    }
}
