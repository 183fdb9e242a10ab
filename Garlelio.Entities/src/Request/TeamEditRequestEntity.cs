using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Request to rename an existing team; TeamId selects the team and TeamName replaces its
    /// current name.
    /// </summary>
    public class TeamEditRequestEntity : IRequestEntity
    {
        /// <summary>
        /// User ID
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// Rename the Team
        /// </summary>
        public string TeamName { get; set; } = null!;

        /// <summary>
        /// Team ID to edit
        /// </summary>
        public int TeamId { get; set; }

    }
}
