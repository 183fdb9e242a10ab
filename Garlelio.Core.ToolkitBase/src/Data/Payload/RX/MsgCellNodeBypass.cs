/*
 * Applies one per-node bypass report to the shared cell-node cache. A 12-byte header gives the
 * node count and the first node ID, and one 10-byte record per node follows. Records map to
 * consecutive node IDs from the first ID, and each node is written under its own lock. The
 * overload without a time stamps the update with the current local time.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Message type B1
    /// </summary>
    public class MsgCellNodeBypass
    {
        internal const MsgTypes MsgType = MsgTypes.CellNodeBypassInfo;

        /// <summary>
        /// Uses DateTime.Now, which is local clock time rather than UTC.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime now = DateTime.Now;
            Parse(buffer, data, now);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // A cache-wide refresh lock drops the whole message before any byte is read.
            if (data.CellNodeStatus.DisableRefresh)
            {
                return;
            }

            try
            {
                int ut = buffer[8]; // UnitType
                int nc = buffer[9]; // Nodes Cell Count
                ushort fi = buffer[10]; // First Node ID
                ushort li = buffer[11]; // Last Node ID

                // A zero count, or a zero first or last node ID, means there is nothing to apply,
                // so the message is ignored without error.
                if (nc == 0)
                {
                    return;
                }

                if (fi == 0)
                {
                    return;
                }

                if (li == 0)
                {
                    return;
                }

                // Message length
                int index = 12;
                // The length must match exactly. For 3 nodes that is 12 + 3 * 10 = 42 bytes; any
                // other length throws, and the catch below rewraps it.
                int maxIndex = index + (nc * 10);
                if (buffer.Length != maxIndex)
                {
                    throw new Exception();
                }

                // Now extract from [fi + i] with [nc] count => all nodes
                ushort fetchNodeNum = fi;
                // IDs run fi, fi+1, and so on. With fi and nc each at most 255, the ushort reaches
                // at most 510, so it never wraps.
                for (int i = 1; i <= nc; i++)
                {
                    CellNodeItem nodeStatus = DataParser.CollectCellNodeItem(data, fetchNodeNum);
                    lock (nodeStatus.thisLock)
                    {
                        // Returning here leaves earlier nodes updated but skips the remaining
                        // nodes and the cache-level time stamp.
                        if (nodeStatus.DisableRefresh)
                        {
                            return;
                        }

                        nodeStatus.BypassAmp = MsgConverter.ToAmpFromMilli(buffer, index + 0);
                        nodeStatus.BypassInitialDate = MsgConverter.ToDateTimeNullable(buffer, index + 2);
                        // Record bytes 6 to 9 are a single-precision float in platform byte order.
                        // A NaN or infinite value fails the decimal cast and is rewrapped below.
                        nodeStatus.BypassSessionAh = (decimal)BitConverter.ToSingle(buffer, index + 6);
                        nodeStatus.CollectRxTime3 = rxTime;
                    }

                    // On to next node
                    index += 10;
                    fetchNodeNum++;
                }

                // Reached only after every node was written.
                data.CellNodeStatus.CollectRxTime3 = rxTime;
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including a short buffer and the length mismatch,
                // becomes an ArgumentException named after this class, with the cause as the inner
                // exception. A null buffer is thrown earlier and is not wrapped.
                throw new ArgumentException(typeof(MsgCellNodeBypass).Name, ex);
            }
        }
    }
}
