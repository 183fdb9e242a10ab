using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Request To Server to add a new Team
    /// </summary>
    public class TeamAddRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The user ID of the person creating this team
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// New team name
        /// </summary>
        public string TeamName { get; set; } = null!;

    }
}
