/*
 * Holds the discharge-control settings as plain serializable auto-properties. These are a version,
 * a discharge mode, stop and start intervals, switches and Monitor flags. Each watched reading has
 * a low limit with a resume level, and cell and shunt voltage also have a limited-power level. The
 * class has no logic; [DefaultValue] only tells the XML serializer which value it may omit.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlDischargeSetupSchema : IControlDischargeSetupSchema
    {
        [DefaultValue(0)] public ushort SetupVers { get; set; }
        /// <summary>
        /// ControlDischgModes is a different enum from the ControlModes used by the critical
        /// settings, and with no DefaultValue it is always written to XML.
        /// </summary>
        public ControlDischgModes ControlMode { get; set; }
        [DefaultValue(0)] public uint StopTimerInterval { get; set; }
        [DefaultValue(0)] public uint StartTimerInterval { get; set; }
        [DefaultValue(false)] public bool AllowLimPowerStage { get; set; }
        [DefaultValue(false)] public bool PauseWhenCriticalOff { get; set; }
        [DefaultValue(false)] public bool MonitorCellVoltLo { get; set; }
        [DefaultValue(false)] public bool MonitorCellTempLo { get; set; }
        [DefaultValue(false)] public bool MonitorCellTempHi { get; set; }
        [DefaultValue(false)] public bool MonitorAmbientLo { get; set; }
        [DefaultValue(false)] public bool MonitorAmbientHi { get; set; }
        [DefaultValue(false)] public bool MonitorSupplyLo { get; set; }
        [DefaultValue(false)] public bool MonitorShuntVoltLo { get; set; }
        [DefaultValue(false)] public bool MonitorShuntSocLo { get; set; }
        [DefaultValue(0)] public decimal CellVoltLo { get; set; }
        /// <summary>
        /// Resume values sit beside low limits (CellVoltLo/CellVoltResume,
        /// SupplyVoltLo/SupplyVoltResume, ShuntVoltLo/ShuntVoltResume, ShuntSocLo/ShuntSocResume);
        /// nothing in this class checks their order.
        /// </summary>
        [DefaultValue(0)] public decimal CellVoltResume { get; set; }
        [DefaultValue(0)] public decimal CellVoltLimPower { get; set; }
        /// <summary>
        /// Temperatures are sbyte: whole numbers from -128 to 127.
        /// </summary>
        [DefaultValue(0)] public sbyte CellTempLo { get; set; }
        [DefaultValue(0)] public sbyte CellTempHi { get; set; }
        [DefaultValue(0)] public sbyte AmbientTempLo { get; set; }
        [DefaultValue(0)] public sbyte AmbientTempHi { get; set; }
        [DefaultValue(0)] public decimal SupplyVoltLo { get; set; }
        [DefaultValue(0)] public decimal SupplyVoltResume { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltLo { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltResume { get; set; }
        [DefaultValue(0)] public decimal ShuntVoltLimPower { get; set; }
        [DefaultValue(0)] public decimal ShuntSocLo { get; set; }
        [DefaultValue(0)] public decimal ShuntSocResume { get; set; }
        [DefaultValue(false)] public bool RemoteAmpOffUseNonZero { get; set; }
        
        /// <summary>
        /// Internal object for code in this assembly to lock on; it is kept out of binary
        /// serialization and, not being public, out of XML.
        /// </summary>
        [NonSerialized] internal readonly Object thisLock = new Object();
    }
}
