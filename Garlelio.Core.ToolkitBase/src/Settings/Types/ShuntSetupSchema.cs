namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Data.Types.Enums;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Calibration and transducer scaling for the shunt. The decimal amounts keep their exact value
    /// through XML text. The float granularities can gain rounding digits when written and read
    /// back. Several elements keep lower-case XmlElement names, so renaming a property leaves
    /// stored files readable only while the attribute name stays the same.
    /// </summary>
    [Serializable]
    public class ShuntSetupSchema : IShuntSetupSchema
    {
        /// <summary>
        /// The synchronize
        /// </summary>
        [NonSerialized]
        internal readonly object thisLock = new();

        /// <summary>
        /// Gets or sets the setup vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort SetupVers { get; set; }

        /// <summary>
        /// Gets or sets the nom capacity mAh.
        /// </summary>
        [DefaultValue(0)]
        public decimal NomCapacity_mAh { get; set; }

        /// <summary>
        /// Gets or sets the dischg idle.
        /// </summary>
        [DefaultValue(0)]
        public decimal DischgIdle { get; set; }

        /// <summary>
        /// Gets or sets the charge idle.
        /// </summary>
        [DefaultValue(0)]
        public decimal ChargeIdle { get; set; }

        /// <summary>
        /// Gets or sets the SOC count lo.
        /// </summary>
        [DefaultValue(0)]
        public decimal SocCountLo { get; set; }

        /// <summary>
        /// Gets or sets the SOC count hi.
        /// </summary>
        [DefaultValue(0)]
        public decimal SocCountHi { get; set; }

        /// <summary>
        /// Gets or sets the SOC lo recal.
        /// </summary>
        [DefaultValue(0)]
        public decimal SocLoRecal { get; set; }

        /// <summary>
        /// Gets or sets the SOC hi recal.
        /// </summary>
        [DefaultValue(0)]
        public decimal SocHiRecal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [reverse flow].
        /// </summary>
        [DefaultValue(false)]
        public bool ReverseFlow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [monitor soc lo recal].
        /// </summary>
        [DefaultValue(false)]
        public bool MonitorSocLoRecal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [monitor soc hi recal].
        /// </summary>
        [DefaultValue(false)]
        public bool MonitorSocHiRecal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [monitor in bypass recal].
        /// </summary>
        [DefaultValue(false)]
        public bool MonitorInBypassRecal { get; set; }

        /// <summary>
        /// Gets or sets the filter volt.
        /// </summary>
        [DefaultValue(ShuntFilterVoltModes.Live)]
        public ShuntFilterVoltModes FilterVolt { get; set; }

        /// <summary>
        /// Gets or sets the filter amp.
        /// </summary>
        [DefaultValue(ShuntFilterAmpModes.Live)]
        public ShuntFilterAmpModes FilterAmp { get; set; }

        /// <summary>
        /// Gets or sets the type of the shunt.
        /// </summary>
        [DefaultValue(ShuntTypes.None)]
        public ShuntTypes ShuntTypeID { get; set; }

        // Transducer Configuration =====

        /// <summary>
        /// Gets or sets the scale16 volt.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("scale16_volt")]
        public decimal Scale16_volt { get; set; }

        /// <summary>
        /// Gets or sets the scale16 amp.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("scale16_amp")]
        public decimal Scale16_amp { get; set; }

        /// <summary>
        /// Gets or sets the scale16 pw.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("scale16_pw")]
        public decimal Scale16_pw { get; set; }

        /// <summary>
        /// Gets or sets the maximum16 volt.
        /// </summary>
        [DefaultValue(0)]
        public decimal Max16_Volt { get; set; }

        /// <summary>
        /// Gets or sets the maximum16 charge.
        /// </summary>
        [DefaultValue(0)]
        public decimal Max16_Charge { get; set; }

        /// <summary>
        /// Gets or sets the maximum16 dischg.
        /// </summary>
        [DefaultValue(0)]
        public decimal Max16_Dischg { get; set; }

        /// <summary>
        /// Gets or sets the maximum 16 pw charge.
        /// </summary>
        [DefaultValue(0)]
        public decimal Max16Pw_Charge { get; set; }

        /// <summary>
        /// Gets or sets the maximum16 pw dischg.
        /// </summary>
        [DefaultValue(0)]
        public decimal Max16Pw_Dischg { get; set; }

        /// <summary>
        /// Gets or sets the granularity volt.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("granularity_volt")]
        public float Granularity_volt { get; set; }

        /// <summary>
        /// Gets or sets the granularity amp.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("granularity_amp")]
        public float Granularity_amp { get; set; }

        /// <summary>
        /// Gets or sets the granularity m ah.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("granularity_mAh")]
        public float Granularity_mAh { get; set; }

        /// <summary>
        /// Gets or sets the granularity celcius.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("granularity_celcius")]
        public float Granularity_celcius { get; set; }

        /// <summary>
        /// Gets or sets the granularity va.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("granularity_va")]
        public float Granularity_va { get; set; }

        /// <summary>
        /// Gets or sets the granularity VAH.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("granularity_vah")]
        public float Granularity_vah { get; set; }
    }
}
