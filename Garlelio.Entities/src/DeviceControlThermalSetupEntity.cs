/*
 * Holds cooling and heating control settings as two mirrored groups: a ControlModes value, uint
 * start and stop timer intervals, sbyte high or low limits and cutouts, and bool flags choosing
 * which conditions are monitored.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Entities
{
    public class DeviceControlThermalSetupEntity
    {
        public ControlModes ControlModeCool { get; set; }
        public uint StopTimerIntervalCool { get; set; }
        public uint StartTimerIntervalCool { get; set; }
        /// <summary>
        /// Limits and cutouts are stored independently; nothing here requires a cutout to lie
        /// beyond its limit.
        /// </summary>
        public sbyte HiCellTemp { get; set; }
        public sbyte HiAmbientTemp { get; set; }
        public sbyte HiCellTempCutout { get; set; }
        public sbyte HiAmbientCutout { get; set; }
        public bool MonitorHiCellTemp { get; set; }
        public bool MonitorHiAmbient { get; set; }
        public bool MonitorInBypass { get; set; }

        public ControlModes ControlModeHeat { get; set; }
        public uint StopTimerIntervalHeat { get; set; }
        public uint StartTimerIntervalHeat { get; set; }
        public sbyte LoCellTemp { get; set; }
        public sbyte LoAmbientTemp { get; set; }
        public sbyte LoCellTempCutout { get; set; }
        public sbyte LoAmbientCutout { get; set; }
        public bool MonitorLoCellTemp { get; set; }
        public bool MonitorLoAmbient { get; set; }
    }
}
