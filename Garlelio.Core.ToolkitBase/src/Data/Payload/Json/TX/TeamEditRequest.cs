/*
 * Team edit request. It can rename a team, set its owner, assign a user and set the access value.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class TeamEditRequest {
        public string? UserId { get; set; }
        public string? TeamName { get; set; }
        public int TeamId { get; set; }
        public string? Owner { get; set; }
        public string? AssignUser { get; set; }
        public string? Access { get; set; }
    }
}
