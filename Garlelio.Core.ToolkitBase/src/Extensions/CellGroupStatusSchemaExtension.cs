/*
 * Copies a cell group's runtime status, such as poller mode, receive and transmit tick counters,
 * acknowledge and node identifiers, and minimum and maximum cell voltage and temperature, from one
 * ICellGroupStatusSchema to another. Only the target's setters are called. No comparison helper
 * exists for status, unlike the setup extensions.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class CellGroupStatusSchemaExtension
    {
        /// <summary>
        /// Assigns every status property one by one, including Reserved1, in the order listed. A
        /// null target or source throws NullReferenceException at the first property access.
        /// </summary>
        public static void Copy(this ICellGroupStatusSchema target, ICellGroupStatusSchema source)
        {
            target.PollerMode = source.PollerMode;
            target.RxUnknownTicks = source.RxUnknownTicks;
            target.RxErrorTicks = source.RxErrorTicks;
            target.RxCmdTicks = source.RxCmdTicks;
            target.TxCmdTicks = source.TxCmdTicks;
            target.Reserved1 = source.Reserved1;
            target.TxAckCount = source.TxAckCount;
            target.TxOpStatus_NodeID = source.TxOpStatus_NodeID;
            target.TxOpStatus_USN = source.TxOpStatus_USN;
            target.TxOpParam_NodeID = source.TxOpParam_NodeID;
            target.TxBypassExtra = source.TxBypassExtra;
            target.MinCellVolt = source.MinCellVolt;
            target.MaxCellVolt = source.MaxCellVolt;
            target.MinCellTemp = source.MinCellTemp;
            target.MaxCellTemp = source.MaxCellTemp;
            target.RxOpStatus_GroupAck = source.RxOpStatus_GroupAck;
            target.RxOpStatus_NodeID = source.RxOpStatus_NodeID;
            target.RxOpStatus_USN = source.RxOpStatus_USN;
            target.RxOpParam_NodeID = source.RxOpParam_NodeID;
        }
    }
}
