/*
 * Status for a cell group: receive and transmit tick counters, the node IDs and USN values of the
 * last op-status and op-param exchanges in each direction, and the minimum and maximum cell
 * voltage and temperature.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICellGroupStatusSchema {

    CmuPollerModes PollerMode { get; set; }

    /// <summary>
    /// The tick counters are ushort, so each holds at most 65535.
    /// </summary>
    ushort RxUnknownTicks { get; set; }

    ushort RxErrorTicks { get; set; }

    ushort RxCmdTicks { get; set; }

    ushort TxCmdTicks { get; set; }

    ushort Reserved1 { get; set; }

    ushort TxAckCount { get; set; }

    ushort TxOpStatus_NodeID { get; set; }

    ushort TxOpStatus_USN { get; set; }

    ushort TxOpParam_NodeID { get; set; }

    bool TxBypassExtra { get; set; }

    decimal MinCellVolt { get; set; }

    decimal MaxCellVolt { get; set; }

    /// <summary>
    /// Temperatures are sbyte, from -128 to 127, while voltages are decimal.
    /// </summary>
    sbyte MinCellTemp { get; set; }

    sbyte MaxCellTemp { get; set; }

    ushort RxOpStatus_GroupAck { get; set; }

    ushort RxOpStatus_NodeID { get; set; }

    ushort RxOpStatus_USN { get; set; }

    ushort RxOpParam_NodeID { get; set; }

    ushort RepeatCellV { get; set; }
}
