/*
 * Setup values for a cell group: the node ID range it covers, the battery and cell-monitor types,
 * cell voltage and temperature limits, and the bypass settings, with SetupVers alongside.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICellGroupSetupSchema {
    /// <summary>
    /// AllowEntireRange goes with EntireFirstNodeID and EntireLastNodeID, a second node range
    /// beside FirstNodeID and LastNodeID.
    /// </summary>
    bool AllowEntireRange { get; set; }

    BattTypes BattTypeID { get; set; }

    decimal BypassAmpLimit { get; set; }

    decimal BypassImpedance { get; set; }

    BypassExtraModes BypassExtraMode { get; set; }

    /// <summary>
    /// Intervals here are ushort, from 0 to 65535.
    /// </summary>
    ushort BypassExtraInterval { get; set; }

    decimal BypassShuntChargeLimit { get; set; }

    decimal BypassShuntDischgLimit { get; set; }

    decimal BypassShuntSocLo { get; set; }

    decimal BypassCellVoltBanding { get; set; }
    decimal BypassCellVoltDiff { get; set; }

    ushort BypassStableInterval { get; set; }
    decimal BypassLoVoltCutout { get; set; }

    /// <summary>
    /// Temperature fields are sbyte, so each limit must lie between -128 and 127 in whole units.
    /// Voltages and amps use decimal.
    /// </summary>
    sbyte BypassTempLimit { get; set; }

    decimal BypassVoltLevel { get; set; }

    CellMonTypes CellMonTypeID { get; set; }

    bool DiffNomCellsInSeries { get; set; }
    bool PreloadInitRange { get; set; }
    bool ReducedBalTime { get; set; }

    ushort EntireFirstNodeID { get; set; }

    ushort EntireLastNodeID { get; set; }

    ushort FirstNodeID { get; set; }

    sbyte HiCellTemp { get; set; }

    decimal HiCellVolt { get; set; }

    ushort LastNodeID { get; set; }

    sbyte LoCellTemp { get; set; }

    decimal LoCellVolt { get; set; }

    sbyte LoIgnoreTemp { get; set; }

    ushort NomCellsInSeries { get; set; }

    decimal NomCellVolt { get; set; }

    /// <summary>
    /// RawSleepVolt is a ushort, unlike the decimal voltages around it.
    /// </summary>
    ushort RawSleepVolt { get; set; }

    ushort SetupVers { get; set; }
    decimal BypassExtraAmpLimit { get; set; }
}
