/*
 * Team entry within a team list reply. It holds name, id, access, description, notifications, and
 * highest and lowest device values.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json {
    public class Team
    {
        public string? TeamName { get; set; }
        public int TeamId { get; set; }
        public string? Access { get; set; }
        public string? Desc { get; set; }
        /// <summary>
        /// Read from the "Notif" key into the Notifications property.
        /// </summary>
        [JsonPropertyName("Notif")] public List<Notification>? Notifications { get; set; }
        /// <summary>
        /// Max and Min each pair a device serial number with a value, using the DeviceSoc layout.
        /// </summary>
        public DeviceSoc? Max { get; set; }
        public DeviceSoc? Min { get; set; }
    }
}
