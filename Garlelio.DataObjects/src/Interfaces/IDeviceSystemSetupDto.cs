/*
 * Declares system setup. It covers identity values (preset and system IDs, codes, names, asset
 * code and hub ID), hardware and firmware versions, serial, build and batch numbers, tech-auth
 * permissions for USB, Wi-Fi and MQTT, and program-update permissions for Wi-Fi and MQTT. It also
 * holds a quick-session flag with a uint interval and three Show flags.
 */
namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceSystemSetupDto
{
    ushort PresetID { get; set; }
    ushort SystemID { get; set; }
    string SysCode { get; set; }
    string SysName { get; set; }
    string AssetCode { get; set; }
    ushort HubID { get; set; }
    ushort HardwareVers { get; set; }
    uint SerialNo { get; set; }
    ushort FirmwareVers { get; set; }
    ushort BuildNo { get; set; }
    ushort HwBatchNo { get; set; }
    bool AllowTechAuthUsb { get; set; }
    bool AllowTechAuthWifi { get; set; }
    bool AllowTechAuthMqtt { get; set; }
    bool AllowProgUpdateWifi { get; set; }
    bool AllowProgUpdateMqtt { get; set; }
    bool AllowQuickSession { get; set; }
    /// <summary>
    /// QuickSessionInterval is a uint, wider than the ushort IDs and version numbers above.
    /// </summary>
    uint QuickSessionInterval { get; set; }
    bool ShowScheduler { get; set; }
    bool ShowStripCycle { get; set; }
    bool ShowMqtt { get; set; }
}
