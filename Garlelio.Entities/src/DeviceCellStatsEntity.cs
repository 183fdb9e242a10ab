/*
 * Holds summary figures over a set of cells: min, max and average cell voltage and temperature,
 * min and max bypass values, and byte counts of cells in several states.
 */
namespace Garlelio.Entities
{
    public class DeviceCellStatsEntity
    {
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
        /// <summary>
        /// Each count is a byte, capped at 255 cells, and NumOfCells is not checked against the
        /// other counts.
        /// </summary>
        public byte NumOfCellsAboveInitalPWM { get; set; }
        public byte NumOfCellsAboveFinalPWM { get; set; }
        public byte NumOfCellsInBypass { get; set; }
        public byte NumOfCellsOverdue { get; set; }
        public byte NumOfCellsActive { get; set; }
        public byte NumOfCells { get; set; }
    }
}
