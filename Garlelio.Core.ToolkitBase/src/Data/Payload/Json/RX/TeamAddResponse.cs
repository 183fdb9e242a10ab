/*
 * Team creation reply, adding the team's name and id to the shared Status and Message.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class TeamAddResponse : ResponseBase
    {
        public string? TeamName { get; set; }
        public int TeamId { get; set; }
    }
}
