/*
 * Version data for one cell node: firmware, hardware and boot versions as ushort numbers, a 32-bit
 * serial number, and the hardware version again as text.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICellNodeVers {

    ushort FwVers { get; set; }

    ushort HwVers { get; set; }

    ushort BootVers { get; set; }

    uint SerialNo { get; set; }

    string HwVersText { get; set; }
}
