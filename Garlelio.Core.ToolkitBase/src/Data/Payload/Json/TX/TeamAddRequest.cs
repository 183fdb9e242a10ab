/*
 * Team creation request, naming the requesting user and the new team's name.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class TeamAddRequest {
        public string? UserId { get; set; }
        public string? TeamName { get; set; }
    }
}
