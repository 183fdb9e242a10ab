/*
 * Describes one received message-type entry: its type, numeric ID, name, tick and interval
 * counters, an acknowledged flag, and device-sent and collect times. Identity rests on MsgID
 * alone. Equals and CompareTo use only it, so entries sort by ID, and two entries with the same ID
 * are equal whatever their other fields hold.
 */
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class RxMsgTypePayloadItemSchema : SchemaNotify, IRxMsgTypePayloadItemSchema, IComparable<IRxMsgTypePayloadItemSchema>
    {
        #region defined variables
        public readonly object thisLock = new object();
        #region prop field variables
        private MsgTypes _msgType;
        private ushort _msgID;
        private string _name = string.Empty;
        private int _ticks;
        private int _interval;
        private bool _acknowledged;
        private DateTime _deviceSentTime = TimeUtils.EpochValue;
        private DateTime _collectRxTime = DateTime.MinValue;
        #endregion prop field variables
        #endregion defined variables
        public MsgTypes MsgType
        {
            get { return _msgType; }
            set { SetField(ref _msgType, value); }
        }
        public ushort MsgID
        {
            get { return _msgID; }
            set { SetField(ref _msgID, value); }
        }
        public string Name
        {
            get { return _name; }
            set { SetField(ref _name, value); }
        }
        public int Ticks
        {
            get { return _ticks; }
            set { SetField(ref _ticks, value); }
        }
        public int Interval
        {
            get { return _interval; }
            set { SetField(ref _interval, value); }
        }
        public bool Acknowledged
        {
            get { return _acknowledged; }
            set { SetField(ref _acknowledged, value); }
        }
        public DateTime DeviceSentTime
        {
            get { return _deviceSentTime; }
            set { SetField(ref _deviceSentTime, value); }
        }

        public DateTime CollectRxTime
        {
            get { return _collectRxTime; }
            set { SetField(ref _collectRxTime, value); }
        }

        public override bool Equals(object? obj)
        {
            // Any IRxMsgTypePayloadItemSchema implementation with a matching MsgID counts as
            // equal, not only this class.
            return obj is IRxMsgTypePayloadItemSchema schema && schema.MsgID == this.MsgID;
        }
        public int CompareTo(IRxMsgTypePayloadItemSchema? source)
        {
            // Orders ascending by MsgID; for example, 5 compared against 9 gives a negative
            // result. A null source is dereferenced through the null-forgiving operator and
            // throws.
            return MsgID.CompareTo(source!.MsgID);
        }
        public override int GetHashCode()
        {
            // Every instance returns the same hash, which keeps equal items hashing alike.
            // Hash-based sets and dictionaries therefore place all items together and tell them
            // apart with Equals.
            return int.MinValue;
        }
        /// <summary>
        /// Resets from a freshly built instance through Copy, then sets CollectRxTime to
        /// DateTime.MinValue.
        /// </summary>
        public void Clear()
        {
            RxMsgTypePayloadItemSchema source = new RxMsgTypePayloadItemSchema();
            this.Copy(source);
            CollectRxTime = DateTime.MinValue;
        }
    }
}
