namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Time synchronization.
    /// </summary>
    [Serializable]
    public class TimeSyncSetupSchema : ITimeSyncSetupSchema
    {
        /// <summary>
        /// Runtime-only lock, not serialized. Element names are shortened through XmlElement, so
        /// keep them stable for stored files. Empty TzRule and Server strings equal their defaults
        /// and are omitted from the XML. Because this class has no initializer, a missing element
        /// reads back as null rather than an empty string.
        /// </summary>
        [NonSerialized]
        internal readonly object thisLock = new();

        /// <summary>
        /// Gets or sets the setup vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort SetupVers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has web sync.
        /// </summary>
        [XmlElement("WebSync")]
        [DefaultValue(false)]
        public bool HasWebSync { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has DST.
        /// </summary>
        [XmlElement("Dst")]
        [DefaultValue(false)]
        public bool HasDST { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance disable sync ext RTC.
        /// </summary>
        [XmlElement("DisableRtc")]
        [DefaultValue(false)]
        public bool DisableSyncExtRtc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance disable sync toolkit.
        /// </summary>
        [XmlElement("DisableTK")]
        [DefaultValue(false)]
        public bool DisableSyncToolkit { get; set; }

        /// <summary>
        /// Gets or sets the area ID.
        /// </summary>
        [XmlElement("Area")]
        [DefaultValue(0)]
        public ushort AreaID { get; set; }

        /// <summary>
        /// Gets or sets the location ID (decimal).
        /// </summary>
        [XmlElement("Location")]
        [DefaultValue(0)]
        public ushort LocationID { get; set; }

        /// <summary>
        /// Gets or sets the TZ rule.
        /// </summary>
        [DefaultValue("")]
        public string TzRule { get; set; }

        /// <summary>
        /// Gets or sets the NTP time sync server (optional).
        /// </summary>
        [DefaultValue("")]
        public string Server { get; set; }
    }
}
