/*
 * One cell-monitor device: node ID, versions, serial number, bypass voltage level and a raw
 * voltage calibration offset. It shares its version and serial members with ICellNodeVers but adds
 * a uint NodeID.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICellmonDeviceItem {

    ushort BootVers { get; set; }

    decimal BypassVoltLevel { get; set; }

    ushort FwVers { get; set; }

    ushort HwVers { get; set; }

    uint NodeID { get; set; }

    /// <summary>
    /// A byte, so the offset lies between 0 and 255 and carries no sign.
    /// </summary>
    byte RawVoltCalOffset { get; set; }

    uint SerialNo { get; set; }

    string HwVersText { get; set; }
}
