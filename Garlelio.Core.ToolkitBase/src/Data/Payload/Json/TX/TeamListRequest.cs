/*
 * Team list request, with search, maximum item count and sort key.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class TeamListRequest {
        public string? UserId { get; set; }
        public string? Search { get; set; }
        public int MaxItems { get; set; }
        public string? SortBy { get; set; }
        /// <summary>
        /// Defaults to true unless the caller clears it.
        /// </summary>
        public bool SendUpdates { get; set; } = true;
    }
}
