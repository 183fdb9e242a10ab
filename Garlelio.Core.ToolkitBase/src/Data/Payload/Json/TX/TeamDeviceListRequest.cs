/*
 * Team device list request. It supports search, sorting, field, filter and tag selection, and
 * paging.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class TeamDeviceListRequest {
        public string? UserId { get; set; }
        public int TeamId { get; set; }
        public string? Search { get; set; }
        /// <summary>
        /// Int defaults: MaxItems and Page are zero unless set.
        /// </summary>
        public int MaxItems { get; set; }
        public string? SortBy { get; set; }
        public List<string>? Fields { get; set; }
        public List<string>? Filters { get; set; }
        public List<string>? Tags { get; set; }
        public string? App { get; set; }
        public int Page { get; set; }     
        /// <summary>
        /// Defaults to true, so the request is sent with true unless the caller clears it.
        /// </summary>
        public bool SendUpdates { get; set; } = true;
    }
}
