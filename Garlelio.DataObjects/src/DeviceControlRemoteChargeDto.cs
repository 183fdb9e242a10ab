/*
 * Adds no columns; it gives the inherited ones their own DeviceControlRemoteCharges table.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceControlRemoteCharges")]
    public class DeviceControlRemoteChargeDto : DeviceControlRemoteDtoBase
    {
    }
}
