/*
 * One page of a team's device list, with paging counters and the devices on that page.
 */
using System.Collections.Generic;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class TeamDeviceListResponse : ResponseBase
    {
        public int Page { get; set; }
        public int Pages { get; set; }
        public int Total { get; set; }
        /// <summary>
        /// Null when the reply has no device list.
        /// </summary>
        public List<Device>? Devices { get; set; }
    }
}
