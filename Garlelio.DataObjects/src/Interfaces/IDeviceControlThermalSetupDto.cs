/*
 * Declares thermal control setup as two matching blocks, one for cooling and one for heating. Each
 * block has a ControlModes value, uint stop and start timer intervals, sbyte cell and ambient
 * thresholds with separate cutouts, and monitor flags. The cool block uses Hi thresholds and the
 * heat block uses Lo thresholds.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceControlThermalSetupDto
{
    ControlModes ControlModeCool { get; set; }
    uint StopTimerIntervalCool { get; set; }
    uint StartTimerIntervalCool { get; set; }
    sbyte HiCellTemp { get; set; }
    sbyte HiAmbientTemp { get; set; }
    sbyte HiCellTempCutout { get; set; }
    sbyte HiAmbientCutout { get; set; }
    bool MonitorHiCellTemp { get; set; }
    bool MonitorHiAmbient { get; set; }
    /// <summary>
    /// MonitorInBypass exists only in the cool block, so the heat block has one monitor flag fewer.
    /// </summary>
    bool MonitorInBypass { get; set; }
    ControlModes ControlModeHeat { get; set; }
    uint StopTimerIntervalHeat { get; set; }
    uint StartTimerIntervalHeat { get; set; }
    sbyte LoCellTemp { get; set; }
    sbyte LoAmbientTemp { get; set; }
    sbyte LoCellTempCutout { get; set; }
    sbyte LoAmbientCutout { get; set; }
    bool MonitorLoCellTemp { get; set; }
    bool MonitorLoAmbient { get; set; }
}
