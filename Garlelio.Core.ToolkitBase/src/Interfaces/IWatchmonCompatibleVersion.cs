/*
 * One compatibility entry: version strings for USB, hardware, firmware and software, a build
 * number, release date and notes, Rx/Tx enable switches for Wifi and USB, an update flag,
 * ProxyTxMode and an ESP32Api switch.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IWatchmonCompatibleVersion
    {
        string UsbVersion { get; set; }

        string HardwareVersion { get; set; }

        string FirmwareVersion { get; set; }

        string SoftwareVersion { get; set; }

        /// <summary>
        /// BuildNo is the only numeric version field; the versions and ReleaseDate are strings and
        /// must be parsed before they can be compared as numbers.
        /// </summary>
        ushort BuildNo { get; set; }

        string ReleaseDate { get; set; }

        string Notes { get; set; }

        bool EnableWifiRx { get; set; }

        bool EnableWifiTx { get; set; }

        bool EnableUsbRx { get; set; }

        bool EnableUsbTx { get; set; }

        bool FirmwareUpdateAvailable { get; set; }
        ProxyTxModes ProxyTxMode { get; set; }
        bool ESP32Api { get; set; }
    }
}
