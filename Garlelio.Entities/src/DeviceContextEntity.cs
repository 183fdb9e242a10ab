/*
 * Identifies one device by id, serial number and name, and holds the topic strings named for data,
 * data cache, commands and license.
 */
namespace Garlelio.Entities
{
    public class DeviceContextEntity
    {
        public int DeviceId { get; set; }
        public int SerialNumber { get; set; }
        public string DatTopic { get; set; }
        public string DatCacheTopic { get; set; }
        public string CmdTopic { get; set; }
        public string Name { get; set; }
        public string LicenseTopic { get; set; }
    }
}
