/*
 * Holds one row per cell node in the DeviceCellNodeItems table: readings, per-node limits,
 * counters, version numbers and receive times. It keeps the base Id with AutoIncrement, and
 * DeviceId is an ordinary, unindexed int column that ties the row to a device number.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceCellNodeItems")]
    public class DeviceCellNodeItemDto : DataObjectBase
    {
        public int DeviceId { set; get; }

        public UInt32 NodeID { set; get; }

        public UInt16 USN { set; get; }

        public decimal MinCellVolt { set; get; }

        public decimal MaxCellVolt { set; get; }

        public sbyte MaxCellTemp { set; get; }

        public sbyte BypassTemp { set; get; }

        public decimal BypassAmp { set; get; }

        public byte RawBypassPWM { set; get; }

        public UInt16 DataErrorCounter { set; get; }

        public UInt16 ResetCounter { set; get; }

        public NodeStatuses Status { set; get; }

        public bool IsOverdue { set; get; }

        public decimal LoCellVolt { set; get; }

        public decimal HiCellVolt { set; get; }

        public decimal BypassVoltLevel { set; get; }

        public decimal BypassAmpLimit { set; get; }

        public sbyte BypassTempLimit { set; get; }

        public sbyte HiCellTemp { set; get; }

        public byte RawVoltCalOffset { set; get; }

        public UInt16 RepeatCellV { set; get; }

        public UInt16 FwVers { set; get; }

        public UInt16 HwVers { set; get; }

        public UInt16 BootVers { set; get; }

        public UInt32 SerialNo { set; get; }

        /// <summary>
        /// HwVersText is a string kept alongside the numeric HwVers; a null string is stored as
        /// NULL.
        /// </summary>
        public string HwVersText { set; get; }

        public decimal BypassSessionAh { set; get; }

        /// <summary>
        /// The four DateTime? columns accept null, so they can stay empty (NULL) until a value is
        /// assigned.
        /// </summary>
        public DateTime? BypassInitialDate { set; get; }

        public DateTime? CollectRxTime1 { set; get; }

        public DateTime? CollectRxTime2 { set; get; }

        public DateTime? CollectRxTime3 { set; get; }
    }
}
