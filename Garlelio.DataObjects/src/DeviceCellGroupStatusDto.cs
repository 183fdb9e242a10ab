/*
 * Stores a cell group's live poller status as a row in a table named after the class: link tick
 * counters, the last sent and received node and USN values, and the minimum and maximum cell
 * voltage and temperature. Unlike the setup class, it has no Map method.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    public class DeviceCellGroupStatusDto : DataObjectBase, IDeviceCellGroupStatusDto
    {
        /// <summary>
        /// PrimaryKey only; the base's AutoIncrement is not repeated on this override.
        /// </summary>
        [PrimaryKey]
        public override int Id { set; get; }

        public CmuPollerModes PollerMode { set; get; }

        public UInt16 RxUnknownTicks { set; get; }

        public UInt16 RxErrorTicks { set; get; }

        public UInt16 RxCmdTicks { set; get; }

        public UInt16 TxCmdTicks { set; get; }

        public UInt16 Reserved1 { set; get; }

        public UInt16 TxAckCount { set; get; }

        public UInt16 TxOpStatus_NodeID { set; get; }

        public UInt16 TxOpStatus_USN { set; get; }

        public UInt16 TxOpParam_NodeID { set; get; }

        public bool TxBypassExtra { set; get; }

        public decimal MinCellVolt { set; get; }

        public decimal MaxCellVolt { set; get; }

        /// <summary>
        /// Temperatures are sbyte, limited to -128 to 127.
        /// </summary>
        public sbyte MinCellTemp { set; get; }

        public sbyte MaxCellTemp { set; get; }

        public UInt16 RxOpStatus_GroupAck { set; get; }

        public UInt16 RxOpStatus_NodeID { set; get; }

        public UInt16 RxOpStatus_USN { set; get; }

        public UInt16 RxOpParam_NodeID { set; get; }

        public UInt16 RepeatCellV { set; get; }
    }
}
