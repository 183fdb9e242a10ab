using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Pick a battery (send to top) matching serial number
    /// If serial No is 0, then any battery will satisfy request
    /// </summary>
    public class TeamBatPickRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The ID of the user.
        /// </summary>
        public string UserID{ get; set; } = null!;

        /// <summary>
        /// Team id to search.
        /// </summary>
        public uint TeamID { get; set; }


        /// <summary>
        /// Serial No of battery. 
        /// </summary>
        public uint SerialNo { get; set; }

        /// <summary>
        /// App doing the search
        /// </summary>
        public string AppID { get; set; } = null!;

        /// <summary>
        /// The IP address.
        /// </summary>
        public string IPAdr { get; set; } = null!;

    }
}
