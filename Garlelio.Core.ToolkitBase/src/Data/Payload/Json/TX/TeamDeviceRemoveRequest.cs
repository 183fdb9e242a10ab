/*
 * Request to remove devices, given by their int ids, from a team for a user.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class TeamDeviceRemoveRequest {
        public string? UserId { get; set; }
        public int TeamId { get; set; }
        public List<int>? Devices { get; set; }
    }
}
