/*
 * Holds control-critical setup values: a ControlModes value, four uint intervals, option flags,
 * decimal and sbyte Lo/Hi limits, Monitor flags paired with those limits, and a SetupVers number.
 * It implements both IControlCriticalSetupSchema and ISetupSchema, so it can be handled through
 * either interface. Every property except DisableRefresh writes through SetField, inherited from
 * SchemaNotify. Clear rebuilds the state from a new instance and resets CollectRxTime, the only
 * timestamp this schema carries, unlike the two status schemas, which also have CollectRxMisc.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ControlCriticalSetupSchema : SchemaNotify, IControlCriticalSetupSchema, ISetupSchema
    {
        /// <summary>
        /// On a new or cleared instance this holds the zero value of ControlModes, which need not
        /// be a named member.
        /// </summary>
        private ControlModes _controlMode;
        /// <summary>
        /// The uint intervals cannot go negative. They span 0 to 4,294,967,295 and start at 0, and
        /// assigning a negative int needs an explicit cast, which wraps: -1 becomes 4,294,967,295.
        /// </summary>
        private uint _stopTimerInterval;
        private uint _startTimerInterval;
        private uint _timeoutManualOverride;
        private uint _prechargeTimeInterval;
        private bool _autoRecovery;
        private bool _ignoreCellsOverdue;
        private bool _ignoreShuntOverdue;
        private bool _monitorRemoteOverdue;
        private bool _monitorRestart;
        private bool _remoteCriticalWakeSleep;
        private bool _skipStartupPreload;
        private bool _stopChgDisPriorOff;
        /// <summary>
        /// Decimal limits store base-ten values such as 3.65 exactly, so equality checks against a
        /// value entered as 3.65 do not pick up binary rounding error.
        /// </summary>
        private decimal _cellVoltLo;
        private decimal _cellVoltHi;
        /// <summary>
        /// The Temp limits are sbyte, so they take only whole numbers from -128 to 127. A value
        /// such as 130 or 12.5 cannot be stored without a cast that changes it.
        /// </summary>
        private sbyte _cellTempLo;
        private sbyte _cellTempHi;
        /// <summary>
        /// Each Lo and Hi pair is set on its own. No setter relates one to the other, so the order
        /// within a pair depends on whoever assigns them.
        /// </summary>
        private decimal _supplyVoltLo;
        private decimal _supplyVoltHi;
        private sbyte _ambientTempLo;
        private sbyte _ambientTempHi;
        private decimal _shuntVoltLo;
        private decimal _shuntVoltHi;
        private decimal _shuntVoltLoIdle;
        private decimal _shuntCrateCharge;
        private decimal _shuntCrateDischg;
        private decimal _shuntPeakCharge;
        private decimal _shuntPeakDischg;
        private decimal _recoverSupplyGapVolt;
        private decimal _recoverShuntChargeLimit;
        private decimal _recoverShuntDischgLimit;
        /// <summary>
        /// The Monitor flags are separate bools from the limits they sit beside. Setting a limit
        /// leaves its flag untouched, and both read as zero or false after Clear.
        /// </summary>
        private bool _monitorCellVoltHi;
        private bool _monitorCellVoltLo;
        private bool _monitorCellTempHi;
        private bool _monitorCellTempLo;
        private bool _monitorSupplyHi;
        private bool _monitorSupplyLo;
        private bool _monitorAmbientHi;
        private bool _monitorAmbientLo;
        private bool _monitorShuntVoltLo;
        private bool _monitorShuntVoltHi;
        private bool _monitorShuntVoltLoIdle;
        private bool _monitorShuntPeakCharge;
        private bool _monitorShuntPeakDischg;
        private bool _monitorShuntSocLo;
        /// <summary>
        /// As a ushort, SetupVers ranges from 0 to 65,535 and starts at 0.
        /// </summary>
        private ushort _setupVers;

        /// <summary>
        /// This is a plain auto-property. It is never passed to SetField, so setting it takes none
        /// of the path the other setters take.
        /// </summary>
        public bool DisableRefresh { get; set; }

        public ControlModes ControlMode { get => _controlMode; set => SetField(ref _controlMode, value); }
        public uint StopTimerInterval { get => _stopTimerInterval; set => SetField(ref _stopTimerInterval, value); }
        public uint StartTimerInterval { get => _startTimerInterval; set => SetField(ref _startTimerInterval, value); }
        public uint TimeoutManualOverride { get => _timeoutManualOverride; set => SetField(ref _timeoutManualOverride, value); }
        public uint PrechargeTimeInterval { get => _prechargeTimeInterval; set => SetField(ref _prechargeTimeInterval, value); }
        public bool AutoRecovery { get => _autoRecovery; set => SetField(ref _autoRecovery, value); }
        public bool IgnoreCellsOverdue { get => _ignoreCellsOverdue; set => SetField(ref _ignoreCellsOverdue, value); }
        public bool IgnoreShuntOverdue { get => _ignoreShuntOverdue; set => SetField(ref _ignoreShuntOverdue, value); }
        public bool MonitorRemoteOverdue { get => _monitorRemoteOverdue; set => SetField(ref _monitorRemoteOverdue, value); }
        public bool MonitorRestart { get => _monitorRestart; set => SetField(ref _monitorRestart, value); }
        public bool RemoteCriticalWakeSleep { get => _remoteCriticalWakeSleep; set => SetField(ref _remoteCriticalWakeSleep, value); }
        public bool SkipStartupPreload { get => _skipStartupPreload; set => SetField(ref _skipStartupPreload, value); }
        public bool StopChgDisPriorOff { get => _stopChgDisPriorOff; set => SetField(ref _stopChgDisPriorOff, value); }
        public decimal CellVoltLo { get => _cellVoltLo; set => SetField(ref _cellVoltLo, value); }
        public decimal CellVoltHi { get => _cellVoltHi; set => SetField(ref _cellVoltHi, value); }
        public sbyte CellTempLo { get => _cellTempLo; set => SetField(ref _cellTempLo, value); }
        public sbyte CellTempHi { get => _cellTempHi; set => SetField(ref _cellTempHi, value); }
        public decimal SupplyVoltLo { get => _supplyVoltLo; set => SetField(ref _supplyVoltLo, value); }
        public decimal SupplyVoltHi { get => _supplyVoltHi; set => SetField(ref _supplyVoltHi, value); }
        public sbyte AmbientTempLo { get => _ambientTempLo; set => SetField(ref _ambientTempLo, value); }
        public sbyte AmbientTempHi { get => _ambientTempHi; set => SetField(ref _ambientTempHi, value); }
        public decimal ShuntVoltLo { get => _shuntVoltLo; set => SetField(ref _shuntVoltLo, value); }
        public decimal ShuntVoltHi { get => _shuntVoltHi; set => SetField(ref _shuntVoltHi, value); }
        public decimal ShuntVoltLoIdle { get => _shuntVoltLoIdle; set => SetField(ref _shuntVoltLoIdle, value); }
        public decimal ShuntCrateCharge { get => _shuntCrateCharge; set => SetField(ref _shuntCrateCharge, value); }
        public decimal ShuntCrateDischg { get => _shuntCrateDischg; set => SetField(ref _shuntCrateDischg, value); }
        public decimal ShuntPeakCharge { get => _shuntPeakCharge; set => SetField(ref _shuntPeakCharge, value); }
        public decimal ShuntPeakDischg { get => _shuntPeakDischg; set => SetField(ref _shuntPeakDischg, value); }
        public decimal RecoverSupplyGapVolt { get => _recoverSupplyGapVolt; set => SetField(ref _recoverSupplyGapVolt, value); }
        public decimal RecoverShuntChargeLimit { get => _recoverShuntChargeLimit; set => SetField(ref _recoverShuntChargeLimit, value); }
        public decimal RecoverShuntDischgLimit { get => _recoverShuntDischgLimit; set => SetField(ref _recoverShuntDischgLimit, value); }
        public bool MonitorCellVoltHi { get => _monitorCellVoltHi; set => SetField(ref _monitorCellVoltHi, value); }
        public bool MonitorCellVoltLo { get => _monitorCellVoltLo; set => SetField(ref _monitorCellVoltLo, value); }
        public bool MonitorCellTempHi { get => _monitorCellTempHi; set => SetField(ref _monitorCellTempHi, value); }
        public bool MonitorCellTempLo { get => _monitorCellTempLo; set => SetField(ref _monitorCellTempLo, value); }
        public bool MonitorSupplyHi { get => _monitorSupplyHi; set => SetField(ref _monitorSupplyHi, value); }
        public bool MonitorSupplyLo { get => _monitorSupplyLo; set => SetField(ref _monitorSupplyLo, value); }
        public bool MonitorAmbientHi { get => _monitorAmbientHi; set => SetField(ref _monitorAmbientHi, value); }
        public bool MonitorAmbientLo { get => _monitorAmbientLo; set => SetField(ref _monitorAmbientLo, value); }
        public bool MonitorShuntVoltLo { get => _monitorShuntVoltLo; set => SetField(ref _monitorShuntVoltLo, value); }
        public bool MonitorShuntVoltHi { get => _monitorShuntVoltHi; set => SetField(ref _monitorShuntVoltHi, value); }
        public bool MonitorShuntVoltLoIdle { get => _monitorShuntVoltLoIdle; set => SetField(ref _monitorShuntVoltLoIdle, value); }
        public bool MonitorShuntPeakCharge { get => _monitorShuntPeakCharge; set => SetField(ref _monitorShuntPeakCharge, value); }
        public bool MonitorShuntPeakDischg { get => _monitorShuntPeakDischg; set => SetField(ref _monitorShuntPeakDischg, value); }
        public bool MonitorShuntSocLo { get => _monitorShuntSocLo; set => SetField(ref _monitorShuntSocLo, value); }

        public ushort SetupVers { get => _setupVers; set => SetField(ref _setupVers, value); }

        /// <summary>
        /// Readonly and public, so all callers share one lock object per instance. Nothing in this
        /// class takes it, so callers coordinate multi-property updates themselves.
        /// </summary>
        public readonly object thisLock = new object();

        /// <summary>
        /// This initializer equals default(DateTime). MinValue is also the value Clear restores.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;

        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        /// <summary>
        /// A fresh instance is the reset template, because its fields hold the defaults noted
        /// above. It is passed to the Copy extension along with this instance.
        /// </summary>
        public void Clear()
        {
            var Compare = new ControlCriticalSetupSchema();
            this.Copy(Compare);
            // This is assigned after Copy, so CollectRxTime ends at MinValue regardless of Copy.
            // This schema has no CollectRxMisc to reset.
            CollectRxTime = DateTime.MinValue;
        }
    }
}
