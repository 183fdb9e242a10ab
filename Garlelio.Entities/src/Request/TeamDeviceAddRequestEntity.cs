using Garlelio.Core.ToolkitBase.Interfaces;
using System.Collections.Generic;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Add a list of new devices to this team
    /// After any user has put a device into pairing mode, they will detect it
    /// If the device is not on network, then creates new device and pairs automatically
    /// </summary>
    public class TeamDeviceAddRequestEntity : IRequestEntity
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
        /// List of Device Serial Nos to add
        /// </summary>
        public List<int> Devices { get; set; } = null!;
    }
}
