using Garlelio.Core.ToolkitBase.Interfaces;
using System.Collections.Generic;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Get List of Teams.
    /// If only 1 unnamed team, this is default team for new batteries etc, otherwise server 
    /// will create new team for user.
    /// </summary>
    public class TeamListRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The ID of the user.
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// The search. Only List where description contains the search
        /// </summary>
        public string? Search { get; set; } = null!;

        /// <summary>
        /// The maximum Teams to return
        /// </summary>
        public int MaxItems { get; set; }

        /// <summary>
        /// The field to sort by. Default is description.
        /// </summary>
        public string? SortBy { get; set; } = null!;
    }
}
