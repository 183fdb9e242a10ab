/*
 * Declares the live status of a cell group. It holds a CmuPollerModes value, ushort receive and
 * transmit tick counters, and the node IDs and USN values of transmitted and received op status
 * and op param messages. It also holds the minimum and maximum cell voltage and temperature.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceCellGroupStatusDto
{
    CmuPollerModes PollerMode { get; set; }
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
    /// <summary>
    /// The min and max values use decimal for voltage and sbyte for temperature, the same types as
    /// the limits in IDeviceCellGroupSetupDto.
    /// </summary>
    decimal MinCellVolt { get; set; }
    decimal MaxCellVolt { get; set; }
    sbyte MinCellTemp { get; set; }
    sbyte MaxCellTemp { get; set; }
    ushort RxOpStatus_GroupAck { get; set; }
    ushort RxOpStatus_NodeID { get; set; }
    ushort RxOpStatus_USN { get; set; }
    ushort RxOpParam_NodeID { get; set; }
    ushort RepeatCellV { get; set; }
}
