/*
 * Holds the critical-control settings as a serializable set of auto-properties with no logic of
 * its own. It covers a version, a mode, four timer intervals, behaviour switches, low/high limits
 * for cell, supply, ambient and shunt readings, recovery limits, and Monitor flags for those
 * limits. XML element names follow the property names. Each [DefaultValue] only marks the value
 * the XML serializer may leave out; it does not set the starting value, which is the type's own
 * zero or false.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlCriticalSetupSchema:IControlCriticalSetupSchema
    {
        /// <summary>
        /// Stored as ushort, so versions run from 0 to 65535.
        /// </summary>
        [DefaultValue(0)] public ushort SetupVers { get; set; }
        /// <summary>
        /// With no DefaultValue, the XML serializer always writes this mode element, even when it
        /// holds the enum's zero value.
        /// </summary>
        public ControlModes ControlMode { get; set; }
        /// <summary>
        /// Intervals are uint, so they cannot go negative; a new instance starts them at zero.
        /// </summary>
        [DefaultValue(0)] public uint StopTimerInterval { get; set; }
        [DefaultValue(0)] public uint StartTimerInterval { get; set; }
        [DefaultValue(0)] public uint TimeoutManualOverride { get; set; }
        [DefaultValue(0)] public uint PrechargeTimeInterval { get; set; }
        [DefaultValue(false)] public bool AutoRecovery { get; set; }
        [DefaultValue(false)] public bool IgnoreCellsOverdue { get; set; }
        [DefaultValue(false)] public bool IgnoreShuntOverdue { get; set; }
        [DefaultValue(false)] public bool MonitorRemoteOverdue { get; set; }
        [DefaultValue(false)] public bool MonitorRestart { get; set; }
        [DefaultValue(false)] public bool RemoteCriticalWakeSleep { get; set; }
        [DefaultValue(false)] public bool SkipStartupPreload { get; set; }
        [DefaultValue(false)] public bool StopChgDisPriorOff { get; set; }
        [DefaultValue(0)] public decimal CellVoltLo { get; set; }
        [DefaultValue(0)] public decimal CellVoltHi { get; set; }
        /// <summary>
        /// Temperatures are sbyte, limiting them to whole numbers from -128 to 127, while the
        /// voltage limits are decimal and keep fractions.
        /// </summary>
        [DefaultValue(0)] public sbyte CellTempLo { get; set; }
        [DefaultValue(0)] public sbyte CellTempHi { get; set; }
        [DefaultValue(0)] public decimal SupplyVoltLo { get; set; }
        [DefaultValue(0)] public decimal SupplyVoltHi { get; set; }
        [DefaultValue(0)] public sbyte AmbientTempLo { get; set; }
        [DefaultValue(0)] public sbyte AmbientTempHi { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltLo { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltHi { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltLoIdle { get; set; }
        [DefaultValue(0)] public decimal ShuntCrateCharge { get; set; }
        [DefaultValue(0)] public decimal ShuntCrateDischg { get; set; }
        [DefaultValue(0)] public decimal ShuntPeakCharge { get; set; }
        [DefaultValue(0)] public decimal ShuntPeakDischg { get; set; }
        [DefaultValue(0)] public decimal RecoverSupplyGapVolt { get; set; }
        [DefaultValue(0)] public decimal RecoverShuntChargeLimit { get; set; }
        [DefaultValue(0)] public decimal RecoverShuntDischgLimit { get; set; }

        /// <summary>
        /// Most Monitor flags pair by name with a limit above (MonitorCellVoltHi with CellVoltHi).
        /// MonitorShuntSocLo has no SOC limit in this class.
        /// </summary>
        [DefaultValue(false)] public bool MonitorCellVoltHi { get; set; }
        [DefaultValue(false)] public bool MonitorCellVoltLo { get; set; }
        [DefaultValue(false)] public bool MonitorCellTempHi { get; set; }
        [DefaultValue(false)] public bool MonitorCellTempLo { get; set; }
        [DefaultValue(false)] public bool MonitorSupplyHi { get; set; }
        [DefaultValue(false)] public bool MonitorSupplyLo { get; set; }
        [DefaultValue(false)] public bool MonitorAmbientHi { get; set; }
        [DefaultValue(false)] public bool MonitorAmbientLo { get; set; }
        [DefaultValue(false)] public bool MonitorShuntVoltLo { get; set; }
        [DefaultValue(false)] public bool MonitorShuntVoltHi { get; set; }
        [DefaultValue(false)] public bool MonitorShuntVoltLoIdle { get; set; }
        [DefaultValue(false)] public bool MonitorShuntPeakCharge { get; set; }
        [DefaultValue(false)] public bool MonitorShuntPeakDischg { get; set; }
        [DefaultValue(false)] public bool MonitorShuntSocLo { get; set; }

         /// <summary>
         /// Internal object for code in this assembly to lock on. [NonSerialized] keeps it out of
         /// binary serialization, and because it is not public the XML serializer skips it.
         /// </summary>
         [NonSerialized] internal readonly Object thisLock = new Object();
    }
}
