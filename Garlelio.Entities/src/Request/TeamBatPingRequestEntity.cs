using Garlelio.Core.ToolkitBase.Interfaces;
using System.Linq;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Ping for data from specified battery (or all battries in team if serial no is 0);
    /// </summary>
    public class TeamBatPingRequestEntity : IRequestEntity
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
        /// Serial No of battery. If 0 then all batteries.
        /// </summary>
        public int SerialNo { get; set; }

        /// <summary>
        /// The app.
        /// </summary>
        public string App { get; set; } = null!;

        /// <summary>
        /// The IP address.
        /// </summary>
        public string IPAdr { get; set; } = null!;

        /// <summary>
        /// The date/time of client in UTC.
        /// </summary>
        public string ClientUtc { set; get; } = null!;

    }
}
