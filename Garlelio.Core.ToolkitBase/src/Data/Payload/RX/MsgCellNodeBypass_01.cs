/*
 * Decodes a bypass report that covers a range of cell nodes into the per-node CellNodeItem
 * objects. The message has no length check. Byte 8 updates the group status's RxOpStatus_NodeID,
 * bytes 10 and 11 give the first and last node number, and 11-byte records follow from offset 12,
 * one per node. Each node is fetched through DataParser.CollectCellNodeItem and updated under its
 * own lock. All nodes and CellNodeStatus share one receive timestamp. Any exception, including a
 * read past the end of a short buffer, is rethrown as an ArgumentException.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCellNodeBypass_01
    {
        internal const MsgTypes MsgType = MsgTypes.CellNodeBypassInfo_01;

        #region **METHODS
        public static void Parse(byte[] buffer, Interfaces.IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // A disabled CellNodeStatus stops the whole message before the group status or any
            // node is touched.
            if (data.CellNodeStatus.DisableRefresh)
            {
                return;
            }
            // The time is captured once, so every node in this message gets the same
            // CollectRxTime3.
            DateTime datetime = DateTime.Now;
            try
            {
                CellGroupStatusSchema schema = data.CellGroupStatus;
                lock (schema.thisLock)
                {
                    // This write happens before the range checks, so it is kept even when the
                    // start or end node is 0 and the method returns early.
                    schema.RxOpStatus_NodeID = buffer[8];
                }

                int startIdx = buffer[10];
                int endIdx = buffer[11];

                int idx = 12;

                if (startIdx == 0)
                {
                    return;
                }
                if (endIdx == 0)
                {
                    return;
                }
                // The range is inclusive. For example, start 3 and end 5 give three records at
                // offsets 12, 23 and 34; the last byte read is 34 + 10 = 44, so the buffer needs
                // at least 45 bytes. If start is greater than end, no record is read, but the
                // CellNodeStatus timestamp is still set.
                for (int i = startIdx; i <= endIdx; i++)
                {
                    int offset = idx;
                    CellNodeItem item = DataParser.CollectCellNodeItem(data, (UInt16)i);
                    lock (item.thisLock)
                    {
                        // The return exits the whole method, not just this node. Later nodes and
                        // the CellNodeStatus timestamp are then left unchanged.
                        if (item.DisableRefresh)
                        {
                            return;
                        }

                        // The record's first byte (offset + 0) is not read. The fields start at
                        // offset + 1: a four-byte date, then a four-byte float at + 5, then single
                        // bytes at + 9 and + 10.
                        item.BypassInitialDate = MsgConverter.ToDateTimeNullable(buffer, offset + 1);
                        item.BypassSessionAh = (decimal)BitConverter.ToSingle(buffer, offset + 5);
                        item.RepeatCellV = buffer[offset + 9];
                        item.DataErrorCounter = buffer[offset + 10];
                        item.CollectRxTime3 = datetime;
                        // The record cursor moves 11 bytes per node. It is bumped only after the
                        // node's fields have been written.
                        idx += 11;
                    }
                }
                // This timestamp is set only when the loop runs through every node in the range
                // without returning early.
                data.CellNodeStatus.CollectRxTime3 = datetime;
            }
            catch (Exception ex)
            {
                // Exceptions are wrapped with the class name as the message, and the original is
                // kept as the inner exception.
                throw new ArgumentException(typeof(MsgCellNodeBypass_01).Name, ex);
            }
        }
        #endregion
    }
}
