/*
 * Statistics across a group's cells. Beside the averages, each minimum or maximum reading (cell
 * voltage and temperature, bypass amps, PWM, temperature and session) has a ushort _ID field next
 * to it. Byte counts sort cells by condition, and CollectRxTime holds when the data was received.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICellStatsSchema {

    sbyte AvgCellTemp { get; set; }

    decimal AvgCellVolt { get; set; }

    DateTime CollectRxTime { get; set; }

    decimal MaxBypassAmp { get; set; }

    /// <summary>
    /// PWM values are byte, from 0 to 255.
    /// </summary>
    byte MaxBypassPWM { get; set; }

    ushort MaxBypassPWM_ID { get; set; }

    sbyte MaxBypassTemp { get; set; }

    ushort MaxBypassTemp_ID { get; set; }

    sbyte MaxCellTemp { get; set; }

    ushort MaxCellTemp_ID { get; set; }

    decimal MaxCellVolt { get; set; }

    ushort MaxCellVolt_ID { get; set; }

    decimal MinBypassAmp { get; set; }

    byte MinBypassPWM { get; set; }

    ushort MinBypassPWM_ID { get; set; }

    decimal MinBypassSession { get; set; }

    decimal MaxBypassSession { get; set; }

    ushort MinBypassSession_ID { get; set; }

    ushort MaxBypassSession_ID { get; set; }

    sbyte MinBypassTemp { get; set; }

    ushort MinBypassTemp_ID { get; set; }

    sbyte MinCellTemp { get; set; }

    ushort MinCellTemp_ID { get; set; }

    decimal MinCellVolt { get; set; }

    ushort MinCellVolt_ID { get; set; }

    /// <summary>
    /// The NumOfCells counts are byte, so no count here can exceed 255 cells.
    /// </summary>
    byte NumOfCells { get; set; }

    byte NumOfCellsAboveFinalPWM { get; set; }

    byte NumOfCellsAboveInitalPWM { get; set; }

    byte NumOfCellsActive { get; set; }

    byte NumOfCellsInBypass { get; set; }

    byte NumOfCellsOverdue { get; set; }
}
