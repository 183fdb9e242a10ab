/*
 * Holds the thermal settings in two parallel halves, cooling and heating. Each half has its own
 * mode, stop and start intervals, cell and ambient trigger temperatures, matching cutout
 * temperatures and Monitor flags. Temperatures are sbyte, whole numbers from -128 to 127.
 * MonitorInBypass exists only on the cooling side.
 */
using System;
using System.ComponentModel;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlThermalSetupSchema : IControlThermalSetupSchema
    {
        [DefaultValue(0)] public ushort SetupVers { get; set; }
        // cooling
        public ControlModes ControlModeCool { get; set; }
        [DefaultValue(0)] public uint StopTimerIntervalCool { get; set; }
        [DefaultValue(0)] public uint StartTimerIntervalCool { get; set; }
        /// <summary>
        /// Trigger and cutout are separate values for each reading (HiCellTemp and
        /// HiCellTempCutout); no relation between them is checked here.
        /// </summary>
        [DefaultValue(0)] public sbyte HiCellTemp { get; set; }
        [DefaultValue(0)] public sbyte HiAmbientTemp { get; set; }
        [DefaultValue(0)] public sbyte HiCellTempCutout { get; set; }
        [DefaultValue(0)] public sbyte HiAmbientCutout { get; set; }
        [DefaultValue(false)] public bool MonitorHiCellTemp { get; set; }
        [DefaultValue(false)] public bool MonitorHiAmbient { get; set; }
        [DefaultValue(false)] public bool MonitorInBypass { get; set; }
        // warming
        public ControlModes ControlModeHeat { get; set; }
        [DefaultValue(0)] public uint StopTimerIntervalHeat { get; set; }
        [DefaultValue(0)] public uint StartTimerIntervalHeat { get; set; }
        [DefaultValue(0)] public sbyte LoCellTemp { get; set; }
        [DefaultValue(0)] public sbyte LoAmbientTemp { get; set; }
        [DefaultValue(0)] public sbyte LoCellTempCutout { get; set; }
        [DefaultValue(0)] public sbyte LoAmbientCutout { get; set; }
        [DefaultValue(false)] public bool MonitorLoCellTemp { get; set; }
        [DefaultValue(false)] public bool MonitorLoAmbient { get; set; }

         /// <summary>
         /// Internal object for code in this assembly to lock on; it is kept out of binary
         /// serialization and, not being public, out of XML.
         /// </summary>
         [NonSerialized] internal readonly Object thisLock = new Object();
    }
}
