/*
 * Adds no columns; it stores the inherited ones under the table name in its attribute.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceControlRemoteDicharges")]
    public class DeviceControlRemoteDischargeDto : DeviceControlRemoteDtoBase
    {
    }
}
