/*
 * Keeps charge control settings: the control mode, stop and start timer intervals, flags choosing
 * which conditions are monitored and which bypass behaviours are allowed, and the limit and resume
 * values. The class only stores values for XML serialization and contains no logic. A new instance
 * has every number at zero and every flag false, since DefaultValue assigns nothing.
 */
using System;
using System.ComponentModel;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable()]
    public class ControlChargeSetupSchema : IControlChargeSetupSchema
    {
        [DefaultValue(0)]
        public UInt16 SetupVers { set; get; }
        /// <summary>
        /// ControlMode has no DefaultValue, so it is always written out.
        /// </summary>
        public ControlChargeModes ControlMode { set; get; }
        /// <summary>
        /// The two timer intervals are unsigned 32-bit values, so they cannot be negative.
        /// </summary>
        [DefaultValue(0)]
        public UInt32 StopTimerInterval { set; get; }
        [DefaultValue(0)]
        public UInt32 StartTimerInterval { set; get; }
        [DefaultValue(false)]
        public bool AllowLimPowerStage { set; get; }
        [DefaultValue(false)]
        public bool PauseWhenCriticalOff { set; get; }
        [DefaultValue(false)]
        public bool IgnoreBypassRelief { set; get; }
        [DefaultValue(false)]
        public bool AllowBypassLimPower { set; get; }
        [DefaultValue(false)]
        public bool AllowBypassComplete { set; get; }
        [DefaultValue(false)]
        public bool AllowBypassSession { set; get; }
        /// <summary>
        /// The Monitor flags and the limit values further down are independent properties; nothing
        /// here links them or checks that a Resume value lies on the correct side of its Hi value.
        /// </summary>
        [DefaultValue(false)]
        public bool MonitorCellVoltHi { set; get; }
        [DefaultValue(false)]
        public bool MonitorCellTempLo { set; get; }
        [DefaultValue(false)]
        public bool MonitorCellTempHi { set; get; }
        [DefaultValue(false)]
        public bool MonitorAmbientLo { set; get; }
        [DefaultValue(false)]
        public bool MonitorAmbientHi { set; get; }
        [DefaultValue(false)]
        public bool MonitorSupplyHi { set; get; }
        [DefaultValue(false)]
        public bool MonitorShuntVoltHi { set; get; }
        [DefaultValue(false)]
        public bool MonitorShuntSocHi { set; get; }
        [DefaultValue(0)]
        public decimal InitalBypassAmp { set; get; }
        [DefaultValue(0)]
        public decimal FinalBypassAmp { set; get; }
        [DefaultValue(0)]
        public decimal BypassSessionLo { set; get; }
        [DefaultValue(0)]
        public decimal CellVoltHi { set; get; }
        [DefaultValue(0)]
        public decimal CellVoltResume { set; get; }
        [DefaultValue(0)]
        public decimal CellVoltLimPower { set; get; }
        /// <summary>
        /// Temperature limits are sbyte, a signed range of -128 to 127, so limits below zero fit.
        /// </summary>
        [DefaultValue(0)]
        public sbyte CellTempLo { set; get; }
        [DefaultValue(0)]
        public sbyte CellTempHi { set; get; }
        [DefaultValue(0)]
        public sbyte AmbientTempLo { set; get; }
        [DefaultValue(0)]
        public sbyte AmbientTempHi { set; get; }
        [DefaultValue(0)]
        public decimal SupplyVoltHi { set; get; }
        [DefaultValue(0)]
        public decimal SupplyVoltResume { set; get; }
        [DefaultValue(0)]
        public decimal ShuntVoltHi { set; get; }
        [DefaultValue(0)]
        public decimal ShuntVoltResume { set; get; }
        [DefaultValue(0)]
        public decimal ShuntVoltLimPower { set; get; }
        [DefaultValue(0)]
        public decimal ShuntSocHi { set; get; }
        [DefaultValue(0)]
        public decimal ShuntSocResume { set; get; }
        [DefaultValue(0)]
        public bool AllowBypassCellVolt { set; get; }
        [DefaultValue(0)]
        public bool RemoteAmpOffUseNonZero { set; get; }
        [DefaultValue(0)]
        public bool RemoteAmpOffUseNormal { set; get; }
        [DefaultValue(0)]
        public bool RemoteVoltUseDynamic { set; get; }
        [DefaultValue(0)]
        public decimal InitalBypassVolt { set; get; }
        [DefaultValue(0)]
        public decimal CompleteResumeCellVolt { set; get; }
        [DefaultValue(0)]
        public decimal CompleteResumeShuntSoc { set; get; }
        /// <summary>
        /// Unlike the unsigned timer intervals above, this interval is a signed 16-bit value,
        /// ranging from -32768 to 32767.
        /// </summary>
        [DefaultValue(0)]
        public Int16 CompleteResumeMinInterval { set; get; }

        /// <summary>
        /// Each instance gets its own lock object, kept out of serialization by being internal and
        /// NonSerialized.
        /// </summary>
        [NonSerialized]
        internal readonly object thisLock = new();
    }
}
