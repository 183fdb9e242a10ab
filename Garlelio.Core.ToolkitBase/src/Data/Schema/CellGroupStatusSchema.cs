/*
 * Holds the latest status snapshot for a cell group: poller mode, receive and transmit counters,
 * operation-status node IDs and sequence values, and the minimum and maximum cell voltage and
 * temperature. Every property setter passes its value through the inherited SetField. Two
 * timestamps, CollectRxMisc and CollectRxTime, start at DateTime.MinValue. Clear copies a
 * default-constructed instance into this one and then sets both timestamps back to MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Xml.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Implements only ICellGroupStatusSchema; unlike the setup schema, it has no DisableRefresh
    /// flag.
    /// </summary>
    public class CellGroupStatusSchema : SchemaNotify, ICellGroupStatusSchema
    {
        /// <summary>
        /// Public and readonly, so code that holds the status object can lock on the same fixed
        /// reference.
        /// </summary>
        public readonly object thisLock = new object();

        private CmuPollerModes _pollerMode;
        public CmuPollerModes PollerMode
        {
            get { return _pollerMode; }
            set { SetField(ref _pollerMode, value); }
        }

        /// <summary>
        /// The tick and count fields are UInt16 with a range of 0–65535; they are stored as
        /// assigned, and no incrementing or wrap handling happens in this class.
        /// </summary>
        private UInt16 _rxUnknownTicks;
        public UInt16 RxUnknownTicks
        {
            get { return _rxUnknownTicks; }
            set { SetField(ref _rxUnknownTicks, value); }
        }

        private UInt16 _rxErrorTicks;
        public UInt16 RxErrorTicks
        {
            get { return _rxErrorTicks; }
            set { SetField(ref _rxErrorTicks, value); }
        }

        private UInt16 _rxCmdTicks;
        public UInt16 RxCmdTicks
        {
            get { return _rxCmdTicks; }
            set { SetField(ref _rxCmdTicks, value); }
        }

        private UInt16 _txCmdTicks;
        public UInt16 TxCmdTicks
        {
            get { return _txCmdTicks; }
            set { SetField(ref _txCmdTicks, value); }
        }

        private UInt16 _reserved1;
        public UInt16 Reserved1
        {
            get { return _reserved1; }
            set { SetField(ref _reserved1, value); }
        }

        private UInt16 _txAckCount;
        public UInt16 TxAckCount
        {
            get { return _txAckCount; }
            set { SetField(ref _txAckCount, value); }
        }

        /// <summary>
        /// The Tx/Rx OpStatus and OpParam fields come in matching pairs of node ID and USN, but
        /// each pair is stored independently, and nothing links a Tx value to its Rx counterpart.
        /// </summary>
        private UInt16 _txOpStatus_NodeID;
        public UInt16 TxOpStatus_NodeID
        {
            get { return _txOpStatus_NodeID; }
            set { SetField(ref _txOpStatus_NodeID, value); }
        }

        private UInt16 _txOpStatus_USN;
        public UInt16 TxOpStatus_USN
        {
            get { return _txOpStatus_USN; }
            set { SetField(ref _txOpStatus_USN, value); }
        }

        private UInt16 _txOpParam_NodeID;
        public UInt16 TxOpParam_NodeID
        {
            get { return _txOpParam_NodeID; }
            set { SetField(ref _txOpParam_NodeID, value); }
        }

        private bool _txBypassExtra;
        public bool TxBypassExtra
        {
            get { return _txBypassExtra; }
            set { SetField(ref _txBypassExtra, value); }
        }

        /// <summary>
        /// Minimum and maximum are separate settable values; this class does not keep MinCellVolt ≤
        /// MaxCellVolt or MinCellTemp ≤ MaxCellTemp.
        /// </summary>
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

        /// <summary>
        /// Signed bytes, so temperatures range from -128 to 127.
        /// </summary>
        private sbyte _minCellTemp;
        public sbyte MinCellTemp
        {
            get { return _minCellTemp; }
            set { SetField(ref _minCellTemp, value); }
        }

        private sbyte _maxCellTemp;
        public sbyte MaxCellTemp
        {
            get { return _maxCellTemp; }
            set { SetField(ref _maxCellTemp, value); }
        }

        private UInt16 _rxOpStatus_GroupAck;
        public UInt16 RxOpStatus_GroupAck
        {
            get { return _rxOpStatus_GroupAck; }
            set { SetField(ref _rxOpStatus_GroupAck, value); }
        }

        private UInt16 _rxOpStatus_NodeID;
        public UInt16 RxOpStatus_NodeID
        {
            get { return _rxOpStatus_NodeID; }
            set { SetField(ref _rxOpStatus_NodeID, value); }
        }

        private UInt16 _rxOpStatus_USN;
        public UInt16 RxOpStatus_USN
        {
            get { return _rxOpStatus_USN; }
            set { SetField(ref _rxOpStatus_USN, value); }
        }

        private UInt16 _rxOpParam_NodeID;
        public UInt16 RxOpParam_NodeID
        {
            get { return _rxOpParam_NodeID; }
            set { SetField(ref _rxOpParam_NodeID, value); }
        }

        private UInt16 _repeatCellV;
        public UInt16 RepeatCellV
        {
            get { return _repeatCellV; }
            set { SetField(ref _repeatCellV, value); }
        }



        /// <summary>
        /// Kept separate from CollectRxTime so that two receive times can be stored on their own;
        /// both start at DateTime.MinValue.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;
        public DateTime CollectRxMisc
        {
            get { return _collectRxMisc; }
            set { SetField(ref _collectRxMisc, value); }
        }

        private DateTime _collectRxTime = DateTime.MinValue;
        public DateTime CollectRxTime
        {
            get { return _collectRxTime; }
            set { SetField(ref _collectRxTime, value); }
        }

        /// <summary>
        /// Returns every field to the value in a newly constructed instance, including Reserved1
        /// and the counters.
        /// </summary>
        public void Clear()
        {
            CellGroupStatusSchema empty = new CellGroupStatusSchema();
            this.Copy(empty);

            // Both timestamps are reset after Copy, so they end at MinValue whatever Copy does
            // with them.
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }
}
