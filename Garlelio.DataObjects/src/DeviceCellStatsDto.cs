/*
 * Summarises a set of cells in one DeviceCellStats row: minimum, maximum and average voltage and
 * temperature, bypass current and session ranges, and counts of cells in each state.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceCellStats")]
    public class DeviceCellStatsDto : DataObjectBase
    {
        /// <summary>
        /// Explicit key with PrimaryKey only, without the base's AutoIncrement.
        /// </summary>
        [PrimaryKey]
        public override int Id { set; get; }

        public decimal MinCellVolt { get; set; }

        public decimal MaxCellVolt { get; set; }

        public decimal AvgCellVolt { get; set; }

        public sbyte MinCellTemp { get; set; }

        public sbyte MaxCellTemp { get; set; }

        public sbyte AvgCellTemp { get; set; }

        public decimal MinBypassAmp { get; set; }

        public decimal MaxBypassAmp { get; set; }

        public decimal MinBypassSession { get; set; }

        public decimal MaxBypassSession { get; set; }

        public sbyte MinBypassTemp { get; set; }

        public sbyte MaxBypassTemp { get; set; }

        public byte NumOfCellsAboveInitalPWM { get; set; }

        public byte NumOfCellsAboveFinalPWM { get; set; }
        public byte NumOfCellsInBypass { get; set; }

        public byte NumOfCellsOverdue { get; set; }

        public byte NumOfCellsActive { get; set; }

        /// <summary>
        /// The counts are bytes, so each tops out at 255 cells.
        /// </summary>
        public byte NumOfCells { get; set; }
    }
}
