/*
 * Team edit reply, returning the team's name and id along with Status and Message.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX {
    public class TeamEditResponse : ResponseBase
    {
        public string? TeamName { get; set; }
        public int TeamId { get; set; }
    }
}
