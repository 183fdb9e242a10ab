using Garlelio.Core.ToolkitBase.Interfaces;
using System.Collections.Generic;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Get List of Devices for specified team
    /// </summary>
    public class TeamDeviceListRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The ID of the user.
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// Team id to search.
        /// </summary>
        public int TeamId { get; set; }

        /// <summary>
        /// The search. Only List where description contains the search
        /// </summary>
        public string? Search { get; set; } = null!;

        /// <summary>
        /// The maximum Devices to return
        /// </summary>
        public int MaxItems { get; set; }

        /// <summary>
        /// The field to sort by. Default is description.
        /// </summary>
        public string? SortBy { get; set; } = null!;

        /// <summary>
        /// The fields. May be empty. Or specific fields you want applied
        /// </summary>
        public List<string>? Fields { get; set; }

        /// <summary>
        /// The filters. May be empty. Otherwise "all" or "own"
        /// </summary>
        public List<string>? Filters { get; set; }  

        /// <summary>
        /// The tags.
        /// </summary>
        public List<string>? Tags { get; set; }

        /// <summary>
        /// The app.
        /// </summary>
        public string App { get; set; } = null!;

        /// <summary>
        /// Page number to fetch starting with 0
        /// </summary>
        public int Page { get; set; }


    }
}
