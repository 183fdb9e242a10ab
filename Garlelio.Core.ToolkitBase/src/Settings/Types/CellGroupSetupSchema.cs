/*
 * Holds one cell group's settings as plain properties for XML serialization: node ID ranges, cell
 * voltage and temperature limits, and many bypass thresholds, intervals and modes. The class only
 * stores values and has no logic. DefaultValue tells the serializer which value counts as the
 * default but assigns nothing, so a new instance starts with every number at zero, every flag
 * false and each enum at its zero value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable()]
    public class CellGroupSetupSchema : ICellGroupSetupSchema
    {
        [DefaultValue(0)]
        public UInt16 SetupVers { set; get; }

        /// <summary>
        /// BattTypeID, and CellMonTypeID further down, carry no DefaultValue, so they are written
        /// out whatever their value.
        /// </summary>
        public BattTypes BattTypeID { set; get; }
        [DefaultValue(0)]
        public UInt16 CellGroupID { set; get; }
        [DefaultValue(0)]
        public UInt16 FirstNodeID { set; get; }
        [DefaultValue(0)]
        public UInt16 LastNodeID { set; get; }
        [DefaultValue(0)]
        public decimal NomCellVolt { set; get; }
        [DefaultValue(0)]
        public decimal LoCellVolt { set; get; }
        [DefaultValue(0)]
        public decimal HiCellVolt { set; get; }
        [DefaultValue(0)]
        public decimal BypassVoltLevel { set; get; }
        [DefaultValue(0)]
        public decimal BypassAmpLimit { set; get; }
        /// <summary>
        /// Temperatures use sbyte, a signed range of -128 to 127, so values below zero fit.
        /// </summary>
        [DefaultValue(0)]
        public sbyte BypassTempLimit { set; get; }
        [DefaultValue(0)]
        public sbyte LoCellTemp { set; get; }
        [DefaultValue(0)]
        public sbyte HiCellTemp { set; get; }
        [DefaultValue(0)]
        public sbyte LoIgnoreTemp { set; get; }
        [DefaultValue(0)]
        public UInt16 RawSleepVolt { set; get; }
        [DefaultValue(false)]
        public bool AllowEntireRange { set; get; }
        [DefaultValue(0)]
        public UInt16 EntireFirstNodeID { set; get; }
        [DefaultValue(0)]
        public UInt16 EntireLastNodeID { set; get; }
        [DefaultValue(false)]
        public bool DiffNomCellsInSeries { set; get; }
        [DefaultValue(0)]
        public UInt16 NomCellsInSeries { set; get; }
        [DefaultValue(false)]
        public bool PreloadInitRange { set; get; }
        [DefaultValue(false)]
        public bool ReducedBalTime { set; get; }
        public CellMonTypes CellMonTypeID { set; get; }
        [DefaultValue(0)]
        public decimal BypassImpedance { set; get; }
        /// <summary>
        /// This form of DefaultValue turns the string into a value through the enum's type
        /// converter, so "None" must stay a member name of BypassExtraModes.
        /// </summary>
        [DefaultValue(typeof(BypassExtraModes), "None")]
        public BypassExtraModes BypassExtraMode { set; get; }
        [DefaultValue(0)]
        public UInt16 BypassExtraInterval { set; get; }
        [DefaultValue(0)]
        public decimal BypassLoVoltCutout { set; get; }
        /// <summary>
        /// The XML element name differs from the property name; renaming the property keeps saved
        /// files readable, but changing the element name would stop old files from loading this
        /// value.
        /// </summary>
        [XmlElement("BypassShuntCharge")]
        [DefaultValue(0)]
        public decimal BypassShuntChargeLimit { set; get; }
        [XmlElement("BypassShuntDischg")]
        [DefaultValue(0)]
        public decimal BypassShuntDischgLimit { set; get; }
        [DefaultValue(0)]
        public decimal BypassShuntSocLo { set; get; }

        [XmlElement("BypassCellVoltBand")]
        [DefaultValue(0)]
        public decimal BypassCellVoltBanding { set; get; }

        [DefaultValue(0)]
        public decimal BypassCellVoltDiff { set; get; }
        [DefaultValue(0)]
        public UInt16 BypassStableInterval { set; get; }

        [XmlElement("BypassExtraAmp")]
        [DefaultValue(0)]
        public decimal BypassExtraAmpLimit { set; get; }

        /// <summary>
        /// Each instance gets its own lock object; it is internal, so the XML serializer skips it,
        /// and NonSerialized keeps it out of runtime serialization.
        /// </summary>
        [NonSerialized]
        internal readonly object thisLock = new();
    }
}
