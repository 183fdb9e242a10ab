/*
 * Defines four independent SOC limit groups, numbered 1 to 4, each with the same six settings.
 * These are an enable flag, the mode the limit is based on, low and high levels, and low and high
 * cutout levels. XmlElement shortens the stored names (MonitorSoc1 becomes Monitor1,
 * ShuntSocLoCutout1 becomes SocLoCut1). A property can therefore be renamed without changing the
 * XML, but changing an element name leaves that value in existing files unread.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlSocLimitSetupSchema : IControlSocLimitSetupSchema
    {
        [DefaultValue(0)] public ushort SetupVers { get; set; }

        [DefaultValue(false)]
        [XmlElement("Monitor1")]
        public bool MonitorSoc1 { get; set; }

        /// <summary>
        /// DefaultValue does not assign anything: a new instance holds the enum's zero value, and
        /// the XML serializer omits this element only when the value equals Shunt.
        /// </summary>
        [DefaultValue(SocLimitBasedOnModes.Shunt)]
        public SocLimitBasedOnModes BasedOn1 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLo1")]
        public decimal ShuntSocLo1 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHi1")]
        public decimal ShuntSocHi1 { get; set; }

        /// <summary>
        /// Each group keeps cutout levels beside its low and high levels; nothing here enforces any
        /// order among the four values.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("SocLoCut1")]
        public decimal ShuntSocLoCutout1 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHiCut1")]
        public decimal ShuntSocHiCutout1 { get; set; }

        [DefaultValue(false)]
        [XmlElement("Monitor2")]
        public bool MonitorSoc2 { get; set; }

        /// <summary>
        /// Groups 2 to 4 repeat group 1's layout; only the numeric suffix in property and element
        /// names differs.
        /// </summary>
        [DefaultValue(SocLimitBasedOnModes.Shunt)]
        public SocLimitBasedOnModes BasedOn2 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLo2")]
        public decimal ShuntSocLo2 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHi2")]
        public decimal ShuntSocHi2 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLoCut2")]
        public decimal ShuntSocLoCutout2 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHiCut2")]
        public decimal ShuntSocHiCutout2 { get; set; }

        [DefaultValue(false)]
        [XmlElement("Monitor3")]
        public bool MonitorSoc3 { get; set; }

        [DefaultValue(SocLimitBasedOnModes.Shunt)]
        public SocLimitBasedOnModes BasedOn3 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLo3")]
        public decimal ShuntSocLo3 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHi3")]
        public decimal ShuntSocHi3 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLoCut3")]
        public decimal ShuntSocLoCutout3 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHiCut3")]
        public decimal ShuntSocHiCutout3 { get; set; }

        [DefaultValue(false)]
        [XmlElement("Monitor4")]
        public bool MonitorSoc4 { get; set; }

        [DefaultValue(SocLimitBasedOnModes.Shunt)]
        public SocLimitBasedOnModes BasedOn4 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLo4")]
        public decimal ShuntSocLo4 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHi4")]
        public decimal ShuntSocHi4 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocLoCut4")]
        public decimal ShuntSocLoCutout4 { get; set; }

        [DefaultValue(0)]
        [XmlElement("SocHiCut4")]
        public decimal ShuntSocHiCutout4 { get; set; }

        /// <summary>
        /// Internal object for code in this assembly to lock on; it is kept out of binary
        /// serialization and, not being public, out of XML.
        /// </summary>
        [NonSerialized] internal readonly Object thisLock = new Object();
    }
}
