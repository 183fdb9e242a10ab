/*
 * Describes one cell monitor node: its ID, bypass voltage, calibration offset, version numbers,
 * serial number and version text. Items sort by node ID, and Copy moves every property from one
 * ICellmonDeviceItem to another.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable()]
    public class CellmonDeviceItem : IComparable<CellmonDeviceItem>, ICellmonDeviceItem
    {
        /// <summary>
        /// Short element names such as ID, BypV and RawCalV are what saved files contain, so
        /// changing them breaks loading existing files.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("ID")]
        public UInt32 NodeID { set; get; }

        [DefaultValue(0)]
        [XmlElement("BypV")]
        public decimal BypassVoltLevel { set; get; }

        [DefaultValue(0)]
        [XmlElement("RawCalV")]
        public byte RawVoltCalOffset { set; get; }

        /// <summary>
        /// The version and serial fields are XmlIgnore, so they are neither saved nor loaded and
        /// stay zero on a deserialized item.
        /// </summary>
        [XmlIgnore()]
        public ushort FwVers { set; get; }
        [XmlIgnore()]
        public ushort HwVers { set; get; }
        [XmlIgnore()]
        public ushort BootVers { set; get; }
        [XmlIgnore()]
        public uint SerialNo { set; get; }

        [DefaultValue("")]
        [XmlElement("Vers")]
        public string HwVersText { set; get; }

        [NonSerialized]
        internal readonly object thisLock = new();

        /// <summary>
        /// Orders by NodeID alone, so sorting puts nodes in ascending ID order and two items with
        /// the same ID compare equal.
        /// </summary>
        public int CompareTo(CellmonDeviceItem p)
        {
            return NodeID.CompareTo(p.NodeID);
        }

        #region Copy  
        public void Copy(ICellmonDeviceItem source)
        {
            Copy(this, source);
        }

        /// <summary>
        /// Assigns all eight properties, including those left out of XML, so it also carries the
        /// version and serial values.
        /// </summary>
        public static void Copy(ICellmonDeviceItem target, ICellmonDeviceItem source)
        {
            target.NodeID = source.NodeID;
            target.BypassVoltLevel = source.BypassVoltLevel;
            target.RawVoltCalOffset = source.RawVoltCalOffset;
            target.FwVers = source.FwVers;
            target.HwVers = source.HwVers;
            target.BootVers = source.BootVers;
            target.SerialNo = source.SerialNo;
            target.HwVersText = source.HwVersText;
        }
        #endregion
    }
}
