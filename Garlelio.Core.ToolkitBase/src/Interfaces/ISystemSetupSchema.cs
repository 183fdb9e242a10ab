/*
 * Settable system configuration: permission switches split by USB, Wifi and Mqtt, identity and
 * version numbers, text codes and names, quick-session settings and three Show flags.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ISystemSetupSchema
    {
        bool AllowTechAuthUsb { get; set; }

        bool AllowTechAuthWifi { get; set; }

        bool AllowTechAuthMqtt { get; set; }

        /// <summary>
        /// Program-update permission has Wifi and Mqtt switches only, while tech-auth permission
        /// also has a Usb switch.
        /// </summary>
        bool AllowProgUpdateWifi { get; set; }

        bool AllowProgUpdateMqtt { get; set; }

        string AssetCode { get; set; }

        ushort FirmwareVers { get; set; }

        ushort HardwareVers { get; set; }

        ushort HubID { get; set; }

        ushort PresetID { get; set; }

        /// <summary>
        /// SerialNo is a uint and SystemID a ushort, the same types used in
        /// IWatchMonToolkitSettings.
        /// </summary>
        uint SerialNo { get; set; }

        ushort BuildNo { get; set; }

        ushort HwBatchNo { get; set; }

        string SysCode { get; set; }

        string SysName { get; set; }

        ushort SystemID { get; set; }

        ushort SetupVers { get; set; }

        bool AllowQuickSession { get; set; }

        uint QuickSessionInterval { get; set; }

        bool ShowScheduler { get; set; }

        bool ShowStripCycle { get; set; }

        bool ShowMqtt { get; set; }
    }
}
