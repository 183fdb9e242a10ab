/*
 * Links a team to a device, one row per pair, with both ids indexed for lookups.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("TeamDevices")]
    public class TeamDeviceDto : DataObjectBase
    {
        [Indexed]
        public int TeamId { set; get; }

        [Indexed]
        public int DeviceId { set; get; }
    }
}
