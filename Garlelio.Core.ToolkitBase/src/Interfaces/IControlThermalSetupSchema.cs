/*
 * Declares a settable thermal setup with separate cool and heat sides, each with its own
 * ControlModes value and its own start and stop intervals. The sbyte ambient and cell thresholds,
 * their Cutout values and the Monitor flags are not split by side.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlThermalSetupSchema
    {
        ControlModes ControlModeCool { get; set; }
        ControlModes ControlModeHeat { get; set; }
        /// <summary>
        /// Every temperature here is sbyte, which limits it to whole values from -128 to 127. No
        /// relation between a threshold and its Cutout value is enforced.
        /// </summary>
        sbyte HiAmbientTemp { get; set; }
        sbyte HiCellTemp { get; set; }
        sbyte LoAmbientTemp { get; set; }
        sbyte LoCellTemp { get; set; }

        sbyte HiAmbientCutout { get; set; }
        sbyte HiCellTempCutout { get; set; }
        sbyte LoAmbientCutout { get; set; }
        sbyte LoCellTempCutout { get; set; }
        bool MonitorHiAmbient { get; set; }
        bool MonitorHiCellTemp { get; set; }
        bool MonitorInBypass { get; set; }
        bool MonitorLoAmbient { get; set; }
        bool MonitorLoCellTemp { get; set; }
        uint StartTimerIntervalCool { get; set; }
        uint StartTimerIntervalHeat { get; set; }
        uint StopTimerIntervalCool { get; set; }
        uint StopTimerIntervalHeat { get; set; }
        ushort SetupVers { get; set; }
    }
}
