/*
 * Declares the setup values for a cell group. These are a battery type and a CellMonTypes value,
 * first and last node IDs, and an "Entire" node range with its own flag. It also carries cell
 * voltage and temperature limits and a block of Bypass parameters. Voltages, currents and
 * impedance are decimal, temperatures are sbyte, and node IDs, counts and intervals are ushort.
 * Modes come from the toolkit enums. Every member has both getter and setter, so a full set of
 * values can be read and assigned through this interface alone.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceCellGroupSetupDto
{
    BattTypes BattTypeID { get; set; }
    ushort FirstNodeID { get; set; }
    ushort LastNodeID { get; set; }
    decimal NomCellVolt { get; set; }
    decimal LoCellVolt { get; set; }
    decimal HiCellVolt { get; set; }
    decimal BypassVoltLevel { get; set; }
    decimal BypassAmpLimit { get; set; }
    /// <summary>
    /// BypassTempLimit and the other temperature members are sbyte, so only whole values from -128
    /// to 127 fit.
    /// </summary>
    sbyte BypassTempLimit { get; set; }
    sbyte LoCellTemp { get; set; }
    sbyte HiCellTemp { get; set; }
    sbyte LoIgnoreTemp { get; set; }
    /// <summary>
    /// RawSleepVolt is a ushort, unlike the decimal cell voltages above, so it holds only whole
    /// values from 0 to 65535.
    /// </summary>
    ushort RawSleepVolt { get; set; }
    bool AllowEntireRange { get; set; }
    ushort EntireFirstNodeID { get; set; }
    ushort EntireLastNodeID { get; set; }
    bool DiffNomCellsInSeries { get; set; }
    ushort NomCellsInSeries { get; set; }
    bool PreloadInitRange { get; set; }
    bool ReducedBalTime { get; set; }
    CellMonTypes CellMonTypeID { get; set; }
    decimal BypassImpedance { get; set; }
    BypassExtraModes BypassExtraMode { get; set; }
    ushort BypassExtraInterval { get; set; }
    decimal BypassLoVoltCutout { get; set; }
    decimal BypassShuntChargeLimit { get; set; }
    decimal BypassShuntDischgLimit { get; set; }
    decimal BypassShuntSocLo { get; set; }
    decimal BypassCellVoltBanding { get; set; }
    decimal BypassCellVoltDiff { get; set; }
    ushort BypassStableInterval { get; set; }
    decimal BypassExtraAmpLimit { get; set; }
}
