/*
 * Represents one cell node: its readings, its configured limits, its version numbers and serial
 * number, and three optional receive timestamps. Every property except NodeID and DisableRefresh
 * passes its value through the inherited SetField. NodeID is the node's identity: Equals matches
 * on it and CompareTo sorts by it. GetHashCode returns the same constant for every instance. The
 * static ToHwVersText turns the packed 16-bit hardware, firmware and boot versions of any
 * ICellNodeVers into display text; HwVersText is only a stored string that callers fill.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Text;
using System.Xml.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class CellNodeItem : SchemaNotify, IComparable<CellNodeItem>, ICellNodeVers, ICellmonDeviceItem
    {
        /// <summary>
        /// Public and readonly, so code that holds the item locks on a fixed reference.
        /// </summary>
        public readonly object thisLock = new object();

        /// <summary>
        /// Identity key used by Equals and CompareTo; it is a plain auto-property, so changing it
        /// does not pass through SetField.
        /// </summary>
        public UInt32 NodeID { get; set; }

        public bool DisableRefresh { get; set; }

        /// <summary>
        /// Initialized to String.Empty, so HwVersText reads as empty, not null, until something
        /// assigns it.
        /// </summary>
        private String _hwVersText = String.Empty;

        private UInt16 _usn;
        public UInt16 USN
        {
            get { return _usn; }
            set { SetField(ref _usn, value); }
        }

        private decimal _minCellVolt;
        public decimal MinCellVolt
        {
            get { return _minCellVolt; }
            set { SetField(ref _minCellVolt, value); }
        }

        private decimal _maxCellVolt;
        public decimal MaxCellVolt
        {
            get { return _maxCellVolt; }
            set { SetField(ref _maxCellVolt, value); }
        }

        private sbyte _maxCellTemp;
        public sbyte MaxCellTemp
        {
            get { return _maxCellTemp; }
            set { SetField(ref _maxCellTemp, value); }
        }

        private sbyte _bypassTemp;
        public sbyte BypassTemp
        {
            get { return _bypassTemp; }
            set { SetField(ref _bypassTemp, value); }
        }

        private decimal _bypassAmp;
        public decimal BypassAmp
        {
            get { return _bypassAmp; }
            set { SetField(ref _bypassAmp, value); }
        }

        /// <summary>
        /// Raw byte, so it ranges from 0 to 255 with no scaling applied here; RawVoltCalOffset
        /// below is stored the same way.
        /// </summary>
        private byte _rawBypassPWM;
        public byte RawBypassPWM
        {
            get { return _rawBypassPWM; }
            set { SetField(ref _rawBypassPWM, value); }
        }

        private UInt16 _dataErrorCounter;
        public UInt16 DataErrorCounter
        {
            get { return _dataErrorCounter; }
            set { SetField(ref _dataErrorCounter, value); }
        }

        private UInt16 _resetCounter;
        public UInt16 ResetCounter
        {
            get { return _resetCounter; }
            set { SetField(ref _resetCounter, value); }
        }

        /// <summary>
        /// Status and IsOverdue are independent settable values; this class does not derive one
        /// from the other.
        /// </summary>
        private NodeStatuses _status;
        public NodeStatuses Status
        {
            get { return _status; }
            set { SetField(ref _status, value); }
        }

        private bool _isOverdue;
        public bool IsOverdue
        {
            get { return _isOverdue; }
            set { SetField(ref _isOverdue, value); }
        }

        private decimal _loCellVolt;
        public decimal LoCellVolt
        {
            get { return _loCellVolt; }
            set { SetField(ref _loCellVolt, value); }
        }

        private decimal _hiCellVolt;
        public decimal HiCellVolt
        {
            get { return _hiCellVolt; }
            set { SetField(ref _hiCellVolt, value); }
        }

        private decimal _bypassVoltLevel;
        public decimal BypassVoltLevel
        {
            get { return _bypassVoltLevel; }
            set { SetField(ref _bypassVoltLevel, value); }
        }

        private decimal _bypassAmpLimit;
        public decimal BypassAmpLimit
        {
            get { return _bypassAmpLimit; }
            set { SetField(ref _bypassAmpLimit, value); }
        }

        private sbyte _bypassTempLimit;
        public sbyte BypassTempLimit
        {
            get { return _bypassTempLimit; }
            set { SetField(ref _bypassTempLimit, value); }
        }

        private sbyte _hiCellTemp;
        public sbyte HiCellTemp
        {
            get { return _hiCellTemp; }
            set { SetField(ref _hiCellTemp, value); }
        }

        private byte _rawVoltCalOffset;
        public byte RawVoltCalOffset
        {
            get { return _rawVoltCalOffset; }
            set { SetField(ref _rawVoltCalOffset, value); }
        }

        private UInt16 _repeatCellV;
        public UInt16 RepeatCellV
        {
            get { return _repeatCellV; }
            set { SetField(ref _repeatCellV, value); }
        }

        /// <summary>
        /// FwVers, HwVers and BootVers each pack two numbers into one UInt16, and ToHwVersText
        /// shows the low byte first and the high byte second.
        /// </summary>
        private UInt16 _fwVers;
        public UInt16 FwVers
        {
            get { return _fwVers; }
            set { SetField(ref _fwVers, value); }
        }

        private UInt16 _hwVers;
        public UInt16 HwVers
        {
            get { return _hwVers; }
            set { SetField(ref _hwVers, value); }
        }

        private UInt16 _bootVers;
        public UInt16 BootVers
        {
            get { return _bootVers; }
            set { SetField(ref _bootVers, value); }
        }

        private UInt32 _serialNo;
        public UInt32 SerialNo
        {
            get { return _serialNo; }
            set { SetField(ref _serialNo, value); }
        }

        /// <summary>
        /// Not computed from HwVers/FwVers/BootVers; it holds whatever string was last assigned,
        /// for example the result of ToHwVersText(this).
        /// </summary>
        public string HwVersText
        {
            get { return _hwVersText; }
            set { SetField(ref _hwVersText, value); }
        }

        private decimal _bypassSessionAh;
        public decimal BypassSessionAh
        {
            get { return _bypassSessionAh; }
            set { SetField(ref _bypassSessionAh, value); }
        }

        /// <summary>
        /// Nullable, so "no date" is null here, whereas the status classes use DateTime.MinValue
        /// for that case.
        /// </summary>
        private DateTime? _bypassInitialDate;
        public DateTime? BypassInitialDate
        {
            get { return _bypassInitialDate; }
            set { SetField(ref _bypassInitialDate, value); }
        }

        /// <summary>
        /// Two items are equal when the other object is a CellNodeItem with the same NodeID; every
        /// other property is ignored, and null or any other type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj is CellNodeItem && ((CellNodeItem)obj).NodeID == NodeID)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A single constant for all instances, so any two items that Equals treats as equal always
        /// share a hash code, even after NodeID changes.
        /// </summary>
        public override int GetHashCode()
        {
            return int.MinValue;
        }


        /// <summary>
        /// The three receive timestamps are nullable and start as null.
        /// </summary>
        private DateTime? _collectRxTime1;
        public DateTime? CollectRxTime1
        {
            get { return _collectRxTime1; }
            set { SetField(ref _collectRxTime1, value); }
        }

        private DateTime? _collectRxTime2;
        public DateTime? CollectRxTime2
        {
            get { return _collectRxTime2; }
            set { SetField(ref _collectRxTime2, value); }
        }

        private DateTime? _collectRxTime3;
        public DateTime? CollectRxTime3
        {
            get { return _collectRxTime3; }
            set { SetField(ref _collectRxTime3, value); }
        }

        /// <summary>
        /// Orders by NodeID ascending, matching the field Equals uses; a null argument is
        /// dereferenced and throws NullReferenceException.
        /// </summary>
        public int CompareTo(CellNodeItem p)
        {
            return NodeID.CompareTo(p.NodeID);
        }

        /// <summary>
        /// Builds up to three space-separated parts, skipping any version that is 0. Example:
        /// HwVers 515 (0x0203) gives 515 &amp; 255 = 3 and 515 &gt;&gt; 8 = 2, so the output is
        /// "HW3.2"; with FwVers 1 added it becomes "HW3.2 FW1.0".
        /// </summary>
        public static string ToHwVersText(ICellNodeVers itm)
        {
            StringBuilder res = new StringBuilder();

            if (itm.HwVers != 0)
                res.AppendFormat("HW{0}.{1}", itm.HwVers & 255, itm.HwVers >> 8);

            // The FW and BL parts start with a space, so when HwVers is 0 the text begins with a
            // space, for example " FW1.0".
            if (itm.FwVers != 0)
                res.AppendFormat(" FW{0}.{1}", itm.FwVers & 255, itm.FwVers >> 8);

            if (itm.BootVers != 0)
                res.AppendFormat(" BL{0}.{1}", itm.BootVers & 255, itm.BootVers >> 8);

            // When all three versions are 0, the result is an empty string.
            return res.ToString();
        }
    }
}
