namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// System setup.
    /// </summary>
    [Serializable]
    public class SystemSetupSchema : ISystemSetupSchema
    {
        /// <summary>
        /// Runtime-only lock, not written to XML. The Allow flags below are stored under the
        /// shorter XmlElement names, not their property names. Renaming the property is harmless,
        /// but changing an element name makes existing files load that flag as false.
        /// QuickSessionInterval is unsigned, and zero turns off the automatic start.
        /// </summary>
        [NonSerialized]
        internal readonly object thisLock = new();

        /// <summary>
        /// Gets or sets the setup vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort SetupVers { get; set; }

        /// <summary>
        /// Gets or sets the preset ID.
        /// </summary>
        [DefaultValue(0)]
        public ushort PresetID { get; set; }

        /// <summary>
        /// Gets or sets the system ID.
        /// </summary>
        [DefaultValue(0)]
        public ushort SystemID { get; set; }

        /// <summary>
        /// Gets or sets the sys code.
        /// </summary>
        [DefaultValue("")]
        public string SysCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>The name of the system.</value>
        [DefaultValue("")]
        public string SysName { get; set; }

        /// <summary>
        /// Gets or sets the asset code.
        /// </summary>
        [DefaultValue("")]
        public string AssetCode { get; set; }

        /// <summary>
        /// Gets or sets the hub ID.
        /// </summary>
        [DefaultValue(0)]
        public ushort HubID { get; set; }

        /// <summary>
        /// Gets or sets the hardware vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort HardwareVers { get; set; }

        /// <summary>
        /// Gets or sets the serial no.
        /// </summary>
        [DefaultValue(0)]
        public uint SerialNo { get; set; }

        /// <summary>
        /// Gets or sets the firmware vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort FirmwareVers { get; set; }

        /// <summary>
        /// Gets or sets the build no.
        /// </summary>
        [DefaultValue(0)]
        public ushort BuildNo { get; set; }

        /// <summary>
        /// Gets or sets the hardware batch number.
        /// </summary>
        [DefaultValue(0)]
        public ushort HwBatchNo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the master allows TechSupport [USB action tool] authentication. Powered by USB.
        /// </summary>
        [XmlElement("AllowTechAuth")]
        [DefaultValue(false)]
        public bool AllowTechAuthUsb { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the master allows TechSupport [BMS hub tool] user authentication over the WiFi module.
        /// </summary>
        [XmlElement("AllowWifiAuth")]
        [DefaultValue(false)]
        public bool AllowTechAuthWifi { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the master allows TechSupport [BMS hub tool] user authentication over the Cloud.
        /// </summary>
        [XmlElement("AllowWebAuth")]
        [DefaultValue(false)]
        public bool AllowTechAuthMqtt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the master allows Firmware update over the WiFi.
        /// </summary>
        [XmlElement("AllowWifiProg")]
        [DefaultValue(false)]
        public bool AllowProgUpdateWifi { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the master allows Firmware update over the Cloud.
        /// </summary>
        [XmlElement("AllowWebProg")]
        [DefaultValue(false)]
        public bool AllowProgUpdateMqtt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether allow a quick session manual start in process cycle.
        /// </summary>
        [XmlElement("AllowQuickSess")]
        [DefaultValue(false)]
        public bool AllowQuickSession { get; set; }

        /// <summary>
        /// Gets or sets the interval minutes between automatic quick sessions. Zero = disables auto start.
        /// </summary>
        [XmlElement("QuickSessIntl")]
        [DefaultValue(0)]
        public uint QuickSessionInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the show scheduler.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowScheduler { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the show strip cycle.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowStripCycle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether MQTT cloud service is available.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowMqtt { get; set; }
    }
}
