/*
 * Stores one Devices row per device, with a name, a serial number, Code and CKey strings and Conn
 * and Alrt ints; the key is redeclared with PrimaryKey alone.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("Devices")]
    public class DeviceDto : DataObjectBase
    {
        [PrimaryKey]
        public override int Id { set; get; }

        public string Name { set; get; }

        public int SerialNumber { set; get; }

        public string Code { set; get; }

        public string CKey { set; get; }

        public int Conn { set; get; }

        public int Alrt { set; get; }
    }
}
