/*
 * Decodes a status report that covers a range of cell nodes into the per-node CellNodeItem
 * objects. The message has no length check. Byte 8 updates the group's RxOpStatus_NodeID, and
 * bytes 10 and 11 give the inclusive node range. 11-byte records then follow from offset 12. Each
 * node gets its USN, min/max volts, temperatures, bypass current and status under its own lock.
 * Both CollectRxTime1 and CollectRxTime3 are stamped on each node and on CellNodeStatus with one
 * shared time. Failures are rethrown as an ArgumentException.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCellNodeStatus_01
    {
        internal const MsgTypes MsgType = MsgTypes.CELLS_STATUS_INFO;

        #region **METHODS
        public static void Parse(byte[] buffer, Interfaces.IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // If CellNodeStatus refresh is disabled, nothing is written, not even the group's
            // RxOpStatus_NodeID.
            if (data.CellNodeStatus.DisableRefresh)
            {
                return;
            }
            DateTime datetime = DateTime.Now;
            try
            {
                CellGroupStatusSchema schema = data.CellGroupStatus;
                lock (schema.thisLock)
                {
                    // This is stored before the range checks, so it persists even when the start
                    // or end node is 0.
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
                // For example, nodes 1 to 2 read records at 12 and 23, and the last byte read is
                // 23 + 10 = 33. A shorter buffer throws inside the try and is wrapped.
                for (int i = startIdx; i <= endIdx; i++)
                {
                    int offset = idx;
                    CellNodeItem item = DataParser.CollectCellNodeItem(data, (UInt16)i);
                    lock (item.thisLock)
                    {
                        // A disabled item ends the whole message. Remaining nodes and both
                        // CellNodeStatus timestamps are left unchanged.
                        if (item.DisableRefresh)
                        {
                            return;
                        }
                        // Record layout: offset + 0 is not read, the USN is at + 1, volts at + 2
                        // and + 4, temperatures at + 6 and + 7, current at + 8, and status at +
                        // 10.
                        item.USN = buffer[offset + 1];
                        item.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, offset + 2);
                        item.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, offset + 4);
                        item.MaxCellTemp = MsgConverter.ToCelcius(buffer, offset + 6);
                        item.BypassTemp = MsgConverter.ToCelcius(buffer, offset + 7);
                        item.BypassAmp = MsgConverter.ToAmpFromMilli(buffer, offset + 8);
                        item.Status = (Enums.NodeStatuses)buffer[offset + 10];

                        // Both receive times are set here, so this message also refreshes the time
                        // slot that the bypass report uses.
                        item.CollectRxTime1 = datetime;
                        item.CollectRxTime3 = datetime;
                        idx += 11;
                    }
                }
                // These are reached only after every node in the range was updated without an
                // early return.
                data.CellNodeStatus.CollectRxTime1 = datetime;
                data.CellNodeStatus.CollectRxTime3 = datetime;
            }
            catch (Exception ex)
            {
                // The message text is the Name of the MsgCellNodeStatus type, and the original
                // exception is kept as the inner exception.
                throw new ArgumentException(typeof(MsgCellNodeStatus).Name, ex);
            }
        }
        #endregion
    }
}
