/*
 * Applies one per-node communications report to the shared cell-node cache. A 12-byte header gives
 * the node count and the first node ID, and one 5-byte record per node follows. Records map to
 * consecutive node IDs, and each node is written under its own lock. The overload without a time
 * stamps the update with the current local time.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Message type B2
    /// </summary>
    public class MsgCellNodeComms
    {
        internal const MsgTypes MsgType = MsgTypes.CellNodeCommsInfo;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            // Uses DateTime.Now, which is local clock time rather than UTC.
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

                // A zero count, or a zero first or last node ID, leaves nothing to apply, so the
                // message is ignored without error.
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
                // The length must match exactly. For 4 nodes that is 12 + 4 * 5 = 32 bytes; any
                // other length throws and is rewrapped below.
                int maxIndex = index + (nc * 5);
                if (buffer.Length != maxIndex)
                {
                    throw new Exception();
                }

                // Now extract from [fi + i] with [nc] count => all nodes
                ushort fetchNodeNum = fi;
                // IDs run fi, fi+1, and so on. Both values come from single bytes, so the ushort
                // peaks at 510 and cannot wrap.
                for (int i = 1; i <= nc; i++)
                {
                    CellNodeItem nodeStatus = DataParser.CollectCellNodeItem(data, fetchNodeNum);
                    lock (nodeStatus.thisLock)
                    {
                        // Returning here keeps nodes already written but skips the rest and the
                        // cache-level time stamp.
                        if (nodeStatus.DisableRefresh)
                        {
                            return;
                        }

                        // Each record is five single bytes in a fixed order. The first byte is
                        // cast straight to the enum without a range check.
                        nodeStatus.Status = (NodeStatuses)buffer[index + 0];
                        nodeStatus.USN = buffer[index + 1];
                        nodeStatus.RepeatCellV = buffer[index + 2];
                        nodeStatus.DataErrorCounter = buffer[index + 3];
                        nodeStatus.ResetCounter = buffer[index + 4];
                        // Each node's time goes into CollectRxTime1, while the cache-level time
                        // below goes into CollectRxTime4.
                        nodeStatus.CollectRxTime1 = rxTime;
                    }

                    // On to next node
                    index += 5;
                    fetchNodeNum++;
                }

                data.CellNodeStatus.CollectRxTime4 = rxTime;
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including the length mismatch, surfaces as an
                // ArgumentException named after this class, with the cause as the inner exception.
                throw new ArgumentException(typeof(MsgCellNodeComms).Name, ex);
            }
        }
    }
}
