using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Remove a team. Devices will be moved to the default team
    /// </summary>
    public class TeamRemoveRequestEntity : IRequestEntity
    {
        /// <summary>
        /// User ID
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// Team ID to delete
        /// </summary>
        public int TeamId { get; set; }
    }
}
