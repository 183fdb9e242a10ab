/*
 * Describes one compatible combination of USB, hardware, firmware and software versions, with
 * transport flags and a proxy transmit mode, as the record that WatchmonFwCompatibleVersionSource
 * builds from its XML. The XmlAttribute names match those attributes, and Copy moves every
 * property between two implementations of the interface.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class WatchmonCompatibleVersionItem : IWatchmonCompatibleVersion
    {
        [XmlAttribute("USB")]
        public string UsbVersion { get; set; }

        [XmlAttribute("HW")]
        public string HardwareVersion { get; set; }

        [XmlAttribute("FW")]
        public string FirmwareVersion { get; set; }

        [XmlAttribute("SW")]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// Stored as a ushort, so build numbers over 65535 cannot be held.
        /// </summary>
        [XmlAttribute("Build")]
        public ushort BuildNo { get; set; }

        [XmlAttribute("WR")]
        public bool EnableWifiRx { get; set; }

        [XmlAttribute("WT")]
        public bool EnableWifiTx { get; set; }

        [XmlAttribute("UR")]
        public bool EnableUsbRx { get; set; }

        [XmlAttribute("UT")]
        public bool EnableUsbTx { get; set; }

        /// <summary>
        /// XmlSerializer writes this as the enum member name, such as V03, which is the same text
        /// that the source's parser maps back.
        /// </summary>
        [XmlAttribute("ProxyTx")]
        public ProxyTxModes ProxyTxMode { get; set; }

        [XmlAttribute("NewFwAvail")]
        public bool FirmwareUpdateAvailable { get; set; }

        [XmlAttribute("ESP")]
        public bool ESP32Api { get; set; }

        /// <summary>
        /// Kept as raw text; nothing here parses it into a date.
        /// </summary>
        [XmlAttribute("RelDate")]
        public string ReleaseDate { get; set; }

        [XmlAttribute("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// A plain property-by-property copy covering all fourteen members; strings are shared, not
        /// duplicated.
        /// </summary>
        public static void Copy(IWatchmonCompatibleVersion source, IWatchmonCompatibleVersion target)
        {
            target.UsbVersion = source.UsbVersion;
            target.HardwareVersion = source.HardwareVersion;
            target.FirmwareVersion = source.FirmwareVersion;
            target.SoftwareVersion = source.SoftwareVersion;
            target.BuildNo = source.BuildNo;
            target.ReleaseDate = source.ReleaseDate;
            target.Notes = source.Notes;

            target.EnableWifiRx = source.EnableWifiRx;
            target.EnableWifiTx = source.EnableWifiTx;
            target.EnableUsbRx = source.EnableUsbRx;
            target.EnableUsbTx = source.EnableUsbTx;
            target.FirmwareUpdateAvailable = source.FirmwareUpdateAvailable;
            target.ProxyTxMode = source.ProxyTxMode;
            target.ESP32Api = source.ESP32Api;
        }
    }
}
