using Garlelio.Core.ToolkitBase.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Request to server to remove Devices from specified team
    /// </summary>
    public class TeamDeviceRemoveRequestEntity : IRequestEntity
    {
        /// <summary>
        /// User ID
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// Team ID
        /// </summary>
        public int TeamId { get; set; }

        /// <summary>
        /// List of Device Serial Nos to remove
        /// </summary>
        public List<int> Devices { get; set; } = null!;
    }
}
