/*
 * Notification entry attached to a team. Its id is read from the "ID" key, and Started is kept as
 * unparsed text.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json
{
    public class Notification
    {
        [JsonPropertyName("ID")] public int Id { get; set; }
        public string? Title { get; set; }
        public string? Event { get; set; }
        public string? Content { get; set; }
        public string? Started { get; set; }
    }
}
