/*
 * Settable identity values for a shunt device: ManuCode, PartNum, SerialNo, VersCode and two Pns
 * strings.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IShuntDeviceSchema
    {
        uint ManuCode { get; set; }

        ushort PartNum { get; set; }

        string Pns1 { get; set; }

        string Pns2 { get; set; }

        uint SerialNo { get; set; }

        ushort VersCode { get; set; }
    }
}
