/*
 * Returns one page of devices with Page, Pages and Total counts alongside the base Status and
 * Message.
 */
using System.Collections.Generic;

namespace Garlelio.Entities.Response
{
    public class TeamDeviceListResponseEntity : ResponseEntityBase
    {
        public int Page { get; set; }
        public int Pages { get; set; }
        public int Total { get; set; }
        public List<DeviceEntity> Devices { get; set; }
    }
}
