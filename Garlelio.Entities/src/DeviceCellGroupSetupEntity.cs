/*
 * Holds one set of cell-group settings as plain settable properties with no checks, so any
 * relation between paired values, such as FirstNodeID and LastNodeID or LoCellVolt and HiCellVolt,
 * is left to whoever fills or reads it.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Entities
{
    public class DeviceCellGroupSetupEntity
    {
        public BattTypes BattTypeID { get; set; }
        public ushort FirstNodeID { get; set; }
        public ushort LastNodeID { get; set; }
        public decimal NomCellVolt { get; set; }
        public decimal LoCellVolt { get; set; }
        public decimal HiCellVolt { get; set; }
        public decimal BypassVoltLevel { get; set; }
        public decimal BypassAmpLimit { get; set; }
        /// <summary>
        /// These Temp limits are sbyte, so each fits only whole values from -128 to 127; a value
        /// like 25.5 cannot be stored without rounding first.
        /// </summary>
        public sbyte BypassTempLimit { get; set; }
        public sbyte LoCellTemp { get; set; }
        public sbyte HiCellTemp { get; set; }
        public sbyte LoIgnoreTemp { get; set; }
        /// <summary>
        /// RawSleepVolt is a ushort (0 to 65535), so unlike the decimal voltages above it holds
        /// only whole numbers.
        /// </summary>
        public ushort RawSleepVolt { get; set; }
        public bool AllowEntireRange { get; set; }
        /// <summary>
        /// EntireFirstNodeID and EntireLastNodeID form a second node range beside FirstNodeID and
        /// LastNodeID; the class does not tie either range to AllowEntireRange.
        /// </summary>
        public ushort EntireFirstNodeID { get; set; }
        public ushort EntireLastNodeID { get; set; }
        public bool DiffNomCellsInSeries { get; set; }
        public ushort NomCellsInSeries { get; set; }
        public bool PreloadInitRange { get; set; }
        public bool ReducedBalTime { get; set; }
        public CellMonTypes CellMonTypeID { get; set; }
        public decimal BypassImpedance { get; set; }
        public BypassExtraModes BypassExtraMode { get; set; }
        public ushort BypassExtraInterval { get; set; }
        public decimal BypassLoVoltCutout { get; set; }
        public decimal BypassShuntChargeLimit { get; set; }
        public decimal BypassShuntDischgLimit { get; set; }
        public decimal BypassShuntSocLo { get; set; }
        public decimal BypassCellVoltBanding { get; set; }
        public decimal BypassCellVoltDiff { get; set; }
        public ushort BypassStableInterval { get; set; }
        public decimal BypassExtraAmpLimit { get; set; }
    }
}
