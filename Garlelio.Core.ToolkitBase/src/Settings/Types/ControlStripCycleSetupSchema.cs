/*
 * Holds the strip-cycle settings as serializable auto-properties with no logic. They are a
 * version, a mode, three timing intervals, and low cell and shunt voltage limits, each with a
 * Monitor flag. [DefaultValue] marks the values XML output may omit.
 */
using System;
using System.ComponentModel;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlStripCycleSetupSchema : IControlStripCycleSetupSchema
    {
        [DefaultValue(0)] public ushort SetupVers { get; set; }
        /// <summary>
        /// The mode enum is named by its full namespace path, and with no DefaultValue it is always
        /// written to XML.
        /// </summary>
        public Data.Types.Enums.ControlStripCycleModes ControlMode { get; set; }
        [DefaultValue(0)] public uint ResumeDelayInterval { get; set; }
        [DefaultValue(0)] public uint StartTimerInterval { get; set; }
        [DefaultValue(0)] public uint MinElapsedInterval { get; set; }
        [DefaultValue(false)] public bool MonitorCellVoltLo { get; set; }
        [DefaultValue(false)] public bool MonitorShuntVoltLo { get; set; }
        [DefaultValue(0)] public decimal CellVoltLo { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltLo { get; set; }

         [NonSerialized] internal readonly Object thisLock = new Object();
    }
}
