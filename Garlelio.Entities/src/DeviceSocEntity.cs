namespace Garlelio.Entities
{
    /// <summary>
    /// State of charge for one device, keyed by serial number.
    /// </summary>
    public class DeviceSocEntity
    {
        public int SerialNumber { get; set; }
        public decimal Value { get; set; }
    }
}
