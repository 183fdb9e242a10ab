/*
 * Carries a status snapshot for a cell group: a poller mode, ushort tick and acknowledgement
 * counters, node IDs for sent and received messages, and min and max cell voltage and temperature.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Entities
{
    public class DeviceCellGroupStatusEntity
    {
        public CmuPollerModes PollerMode { get; set; }
        /// <summary>
        /// The ushort counters range 0 to 65535; adding 1 to 65535 in unchecked C# arithmetic gives
        /// 0.
        /// </summary>
        public ushort RxUnknownTicks { get; set; }
        public ushort RxErrorTicks { get; set; }
        public ushort RxCmdTicks { get; set; }
        public ushort TxCmdTicks { get; set; }
        public ushort Reserved1 { get; set; }
        public ushort TxAckCount { get; set; }
        public ushort TxOpStatus_NodeID { get; set; }
        public ushort TxOpStatus_USN { get; set; }
        public ushort TxOpParam_NodeID { get; set; }
        public bool TxBypassExtra { get; set; }
        public decimal MinCellVolt { get; set; }
        public decimal MaxCellVolt { get; set; }
        public sbyte MinCellTemp { get; set; }
        public sbyte MaxCellTemp { get; set; }
        public ushort RxOpStatus_GroupAck { get; set; }
        public ushort RxOpStatus_NodeID { get; set; }
        public ushort RxOpStatus_USN { get; set; }
        public ushort RxOpParam_NodeID { get; set; }
        public ushort RepeatCellV { get; set; }
    }
}
