/*
 * Holds critical-control setup values and live cell, ambient, supply and shunt readings as
 * observable properties, and converts between that state and a ControlCriticalSetupSchema. The
 * schema-taking Map copies setup thresholds, switches and timers into the properties, dividing the
 * timer values by 1000, but only when the caller is not editing. The cache-taking Map runs that
 * copy first, then fills reading text, status flags, timestamps and highlight flags, so the
 * highlights see the monitor switches the copy has just set. MapSchema goes the other way,
 * building a fresh schema from the setup properties and multiplying the timers back by 1000. Every
 * property setter goes through RaiseAndSetIfChanged, so bound views hear about real changes only.
 */
using System;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// Derives from ReactiveObject, which supplies RaiseAndSetIfChanged and the PropertyChanged
    /// notifications that every property below relies on; the setup part of its state is exactly
    /// the set of values the two mapping directions exchange with the schema.
    /// </summary>
    public class CriticalControlModel: ReactiveObject, IControlCriticalSetupSchema
    {
        /// <summary>
        /// Collection times of the last status record and setup record, copied from each record's
        /// CollectRxTime in the cache-taking Map; DateTime defaults to DateTime.MinValue until that
        /// method runs.
        /// </summary>
        private DateTime _statusRxTime;
        private DateTime _setupRxTime;
        /// <summary>
        /// Temperature thresholds are signed bytes, so they can hold whole values from -128 to 127
        /// and no fractions, while voltage thresholds below are decimals.
        /// </summary>
        private sbyte _ambientTempHi;
        private sbyte _ambientTempLo;
        /// <summary>
        /// From here through the recovery limits, these backing fields are the ones both the
        /// schema-taking Map and MapSchema copy, so adding a setup value means touching both
        /// methods as well as this list.
        /// </summary>
        private bool _autoRecovery;
        private sbyte _cellTempHi;
        private sbyte _cellTempLo;
        private decimal _cellVoltHi;
        private decimal _cellVoltLo;
        private ControlModes _controlMode;
        private bool _ignoreCellsOverdue;
        private bool _ignoreShuntOverdue;
        private bool _monitorRemoteOverdue;
        private bool _monitorRestart;
        private bool _remoteCriticalWakeSleep;
        private bool _skipStartupPreload;
        private bool _stopChgDisPriorOff;
        /// <summary>
        /// Monitor switches; each one also gates the matching highlight flag computed in the
        /// cache-taking Map.
        /// </summary>
        private bool _monitorAmbientHi;
        private bool _monitorAmbientLo;
        private bool _monitorCellTempHi;
        private bool _monitorCellTempLo;
        private bool _monitorCellVoltHi;
        private bool _monitorCellVoltLo;
        private bool _monitorShuntPeakCharge;
        private bool _monitorShuntPeakDischg;
        private bool _monitorShuntSocLo;
        private bool _monitorShuntVoltHi;
        private bool _monitorShuntVoltLo;
        private bool _monitorShuntVoltLoIdle;
        private bool _monitorSupplyHi;
        private bool _monitorSupplyLo;
        /// <summary>
        /// Shunt limits and rates are held unchanged from the schema, with no scaling in either
        /// direction, unlike the timer fields below.
        /// </summary>
        private decimal _shuntCrateCharge;
        private decimal _shuntCrateDischg;
        private decimal _shuntPeakCharge;
        private decimal _shuntPeakDischg;
        private decimal _shuntVoltHi;
        private decimal _shuntVoltLo;
        private decimal _shuntVoltLoIdle;
        /// <summary>
        /// Timer values are held here at one thousandth of the schema value: the schema-taking Map
        /// divides by 1000 and MapSchema multiplies by 1000, and the same holds for the override
        /// timeout and precharge interval.
        /// </summary>
        private uint _startTimerInterval;
        private uint _stopTimerInterval;
        private decimal _supplyVoltHi;
        private decimal _supplyVoltLo;
        private uint _timeoutManualOverride;
        private uint _prechargeTimeInterval;
        private decimal _recoverSupplyGapVolt;
        private decimal _recoverShuntChargeLimit;
        private decimal _recoverShuntDischgLimit;
        /// <summary>
        /// Kept as a bindable property, but neither Map overload nor MapSchema reads or writes it.
        /// </summary>
        private ushort _setupVers;
        /// <summary>
        /// Status flags; the cache-taking Map sets IsBattOkState directly from the status record
        /// and each Has* flag to the negation of the matching status flag.
        /// </summary>
        private bool _isBattOkState;
        private bool _isBattOkCalc;
        private bool _isTransition;
        private bool _hasCellsOverdue;
        private bool _hasCellsInVoltLo;
        private bool _hasCellsInVoltHi;
        private bool _hasCellsInTempLo;
        private bool _hasCellsInTempHi;
        private bool _hasSupplyVoltLo;
        private bool _hasSupplyVoltHi;
        private bool _hasAmbientTempLo;
        private bool _hasAmbientTempHi;
        private bool _hasShuntLoVolt;
        private bool _hasShuntHiVolt;
        private bool _hasShuntLoIdleVolt;
        private bool _hasShuntPeakCharge;
        private bool _hasShuntPeakDischg;
        private bool _isCriticalRecovery;
        private bool _isCriticalPrecharge;
        /// <summary>
        /// Display strings for the readings; no initializer sets them, so they are null until the
        /// cache-taking Map or another caller assigns them.
        /// </summary>
        private string _isOnStateText;
        private string _minCellVoltText;
        private string _maxCellVoltText;
        private string _minCellTempText;
        private string _maxCellTempText;
        private string _ambientTempText;
        private string _supplyVoltText;
        private string _shuntVoltText;
        private string _shuntAmpText;
        private string _nomCapacityText;
        /// <summary>
        /// Highlight flags, each true only when the matching raw status flag is raised and the
        /// matching monitor switch is on at the time of the cache-taking Map.
        /// </summary>
        private bool  _highlightLoCellVolt;
        private bool _highlightHiCellVolt;
        private bool _highlightLoCellTemp;
        private bool _highlightHiCellTemp;
        private bool _highlightLoAmbientTemp;
        private bool _highlightHiAmbientTemp;
        private bool _highlightLoSupplyVolt;
        private bool _highlightHiSupplyVolt;
        private bool _highlightLoShuntVolt;
        private bool _highlightHiShuntVolt;
        private bool _highlightLoShuntIdleVolt;
        private bool _highlightShuntPeakAmpCharge;
        private bool _highlightShuntPeakAmpDischg;

        /// <summary>
        /// Every property follows this shape: the getter returns the backing field and the setter
        /// calls RaiseAndSetIfChanged, which stores the value and raises PropertyChanged only when
        /// it differs, so assigning the same value twice notifies once.
        /// </summary>
        public DateTime StatusRxTime { get => _statusRxTime; set => this.RaiseAndSetIfChanged(ref _statusRxTime, value); }
        public DateTime SetupRxTime { get => _setupRxTime; set => this.RaiseAndSetIfChanged(ref _setupRxTime, value); }
        /// <summary>
        /// Setting these from the schema narrows nothing, since both sides use the same sbyte type
        /// here; a view writing them must keep within -128 to 127.
        /// </summary>
        public sbyte AmbientTempHi { get => _ambientTempHi; set => this.RaiseAndSetIfChanged(ref _ambientTempHi, value); }
        public sbyte AmbientTempLo { get => _ambientTempLo; set => this.RaiseAndSetIfChanged(ref _ambientTempLo, value); }
        public bool AutoRecovery { get => _autoRecovery; set => this.RaiseAndSetIfChanged(ref _autoRecovery, value); }
        public sbyte CellTempHi { get => _cellTempHi; set => this.RaiseAndSetIfChanged(ref _cellTempHi, value); }
        public sbyte CellTempLo { get => _cellTempLo; set => this.RaiseAndSetIfChanged(ref _cellTempLo, value); }
        public decimal CellVoltHi { get => _cellVoltHi; set => this.RaiseAndSetIfChanged(ref _cellVoltHi, value); }
        public decimal CellVoltLo { get => _cellVoltLo; set => this.RaiseAndSetIfChanged(ref _cellVoltLo, value); }
        /// <summary>
        /// ControlModes is copied as-is in both directions; the model places no rule on which modes
        /// may be set.
        /// </summary>
        public ControlModes ControlMode { get => _controlMode; set => this.RaiseAndSetIfChanged(ref _controlMode, value); }
        public bool IgnoreCellsOverdue { get => _ignoreCellsOverdue; set => this.RaiseAndSetIfChanged(ref _ignoreCellsOverdue, value); }
        public bool IgnoreShuntOverdue { get => _ignoreShuntOverdue; set => this.RaiseAndSetIfChanged(ref _ignoreShuntOverdue, value); }
        public bool MonitorRemoteOverdue { get => _monitorRemoteOverdue; set => this.RaiseAndSetIfChanged(ref _monitorRemoteOverdue, value); }
        public bool MonitorRestart { get => _monitorRestart; set => this.RaiseAndSetIfChanged(ref _monitorRestart, value); }
        public bool RemoteCriticalWakeSleep { get => _remoteCriticalWakeSleep; set => this.RaiseAndSetIfChanged(ref _remoteCriticalWakeSleep, value); }
        public bool SkipStartupPreload { get => _skipStartupPreload; set => this.RaiseAndSetIfChanged(ref _skipStartupPreload, value); }
        public bool StopChgDisPriorOff { get => _stopChgDisPriorOff; set => this.RaiseAndSetIfChanged(ref _stopChgDisPriorOff, value); }
        public bool MonitorAmbientHi { get => _monitorAmbientHi; set => this.RaiseAndSetIfChanged(ref _monitorAmbientHi, value); }
        public bool MonitorAmbientLo { get => _monitorAmbientLo; set => this.RaiseAndSetIfChanged(ref _monitorAmbientLo, value); }
        public bool MonitorCellTempHi { get => _monitorCellTempHi; set => this.RaiseAndSetIfChanged(ref _monitorCellTempHi, value); }
        public bool MonitorCellTempLo { get => _monitorCellTempLo; set => this.RaiseAndSetIfChanged(ref _monitorCellTempLo, value); }
        public bool MonitorCellVoltHi { get => _monitorCellVoltHi; set => this.RaiseAndSetIfChanged(ref _monitorCellVoltHi, value); }
        public bool MonitorCellVoltLo { get => _monitorCellVoltLo; set => this.RaiseAndSetIfChanged(ref _monitorCellVoltLo, value); }
        public bool MonitorShuntPeakCharge { get => _monitorShuntPeakCharge; set => this.RaiseAndSetIfChanged(ref _monitorShuntPeakCharge, value); }
        public bool MonitorShuntPeakDischg { get => _monitorShuntPeakDischg; set => this.RaiseAndSetIfChanged(ref _monitorShuntPeakDischg, value); }
        public bool MonitorShuntSocLo { get => _monitorShuntSocLo; set => this.RaiseAndSetIfChanged(ref _monitorShuntSocLo, value); }
        public bool MonitorShuntVoltHi { get => _monitorShuntVoltHi; set => this.RaiseAndSetIfChanged(ref _monitorShuntVoltHi, value); }
        public bool MonitorShuntVoltLo { get => _monitorShuntVoltLo; set => this.RaiseAndSetIfChanged(ref _monitorShuntVoltLo, value); }
        public bool MonitorShuntVoltLoIdle { get => _monitorShuntVoltLoIdle; set => this.RaiseAndSetIfChanged(ref _monitorShuntVoltLoIdle, value); }
        public bool MonitorSupplyHi { get => _monitorSupplyHi; set => this.RaiseAndSetIfChanged(ref _monitorSupplyHi, value); }
        public bool MonitorSupplyLo { get => _monitorSupplyLo; set => this.RaiseAndSetIfChanged(ref _monitorSupplyLo, value); }
        public decimal ShuntCrateCharge { get => _shuntCrateCharge; set => this.RaiseAndSetIfChanged(ref _shuntCrateCharge, value); }
        public decimal ShuntCrateDischg { get => _shuntCrateDischg; set => this.RaiseAndSetIfChanged(ref _shuntCrateDischg, value); }
        public decimal ShuntPeakCharge { get => _shuntPeakCharge; set => this.RaiseAndSetIfChanged(ref _shuntPeakCharge, value); }
        public decimal ShuntPeakDischg { get => _shuntPeakDischg; set => this.RaiseAndSetIfChanged(ref _shuntPeakDischg, value); }
        public decimal ShuntVoltHi { get => _shuntVoltHi; set => this.RaiseAndSetIfChanged(ref _shuntVoltHi, value); }
        public decimal ShuntVoltLo { get => _shuntVoltLo; set => this.RaiseAndSetIfChanged(ref _shuntVoltLo, value); }
        public decimal ShuntVoltLoIdle { get => _shuntVoltLoIdle; set => this.RaiseAndSetIfChanged(ref _shuntVoltLoIdle, value); }
        /// <summary>
        /// Held in whole units of the schema value divided by 1000: a schema value of 2500 becomes
        /// 2 here, because uint division truncates.
        /// </summary>
        public uint StartTimerInterval { get => _startTimerInterval; set => this.RaiseAndSetIfChanged(ref _startTimerInterval, value); }
        public uint StopTimerInterval { get => _stopTimerInterval; set => this.RaiseAndSetIfChanged(ref _stopTimerInterval, value); }
        public decimal SupplyVoltHi { get => _supplyVoltHi; set => this.RaiseAndSetIfChanged(ref _supplyVoltHi, value); }
        public decimal SupplyVoltLo { get => _supplyVoltLo; set => this.RaiseAndSetIfChanged(ref _supplyVoltLo, value); }
        /// <summary>
        /// Same scaling as the start and stop intervals: the schema value is divided by 1000 on the
        /// way in and multiplied by 1000 on the way out.
        /// </summary>
        public uint TimeoutManualOverride { get => _timeoutManualOverride; set => this.RaiseAndSetIfChanged(ref _timeoutManualOverride, value); }
        public uint PrechargeTimeInterval { get => _prechargeTimeInterval; set => this.RaiseAndSetIfChanged(ref _prechargeTimeInterval, value); }
        /// <summary>
        /// Recovery limits pass between schema and model unscaled; MapSchema lists them in a
        /// different order from the schema-taking Map, which has no effect on the result.
        /// </summary>
        public decimal RecoverSupplyGapVolt { get => _recoverSupplyGapVolt; set => this.RaiseAndSetIfChanged(ref _recoverSupplyGapVolt, value); }
        public decimal RecoverShuntChargeLimit { get => _recoverShuntChargeLimit; set => this.RaiseAndSetIfChanged(ref _recoverShuntChargeLimit, value); }
        public decimal RecoverShuntDischgLimit { get => _recoverShuntDischgLimit; set => this.RaiseAndSetIfChanged(ref _recoverShuntDischgLimit, value); }
        public ushort SetupVers { get => _setupVers; set => this.RaiseAndSetIfChanged(ref _setupVers, value); }
        public bool IsBattOkState { get => _isBattOkState; set => this.RaiseAndSetIfChanged(ref _isBattOkState, value); }
        public bool IsBattOkCalc { get => _isBattOkCalc; set => this.RaiseAndSetIfChanged(ref _isBattOkCalc, value); }
        public bool IsTransition { get => _isTransition; set => this.RaiseAndSetIfChanged(ref _isTransition, value); }
        /// <summary>
        /// Exchanged with neither the schema nor the cache by the shown mapping methods; only
        /// outside callers of the setter change it.
        /// </summary>
        public bool HasCellsOverdue { get => _hasCellsOverdue; set => this.RaiseAndSetIfChanged(ref _hasCellsOverdue, value); }
        /// <summary>
        /// Holds the negation of the status record's flag of the same meaning, so this is true when
        /// the status flag is false.
        /// </summary>
        public bool HasCellsInVoltLo { get => _hasCellsInVoltLo; set => this.RaiseAndSetIfChanged(ref _hasCellsInVoltLo, value); }
        public bool HasCellsInVoltHi { get => _hasCellsInVoltHi; set => this.RaiseAndSetIfChanged(ref _hasCellsInVoltHi, value); }
        public bool HasCellsInTempLo { get => _hasCellsInTempLo; set => this.RaiseAndSetIfChanged(ref _hasCellsInTempLo, value); }
        public bool HasCellsInTempHi { get => _hasCellsInTempHi; set => this.RaiseAndSetIfChanged(ref _hasCellsInTempHi, value); }
        public bool HasSupplyVoltLo { get => _hasSupplyVoltLo; set => this.RaiseAndSetIfChanged(ref _hasSupplyVoltLo, value); }
        public bool HasSupplyVoltHi { get => _hasSupplyVoltHi; set => this.RaiseAndSetIfChanged(ref _hasSupplyVoltHi, value); }
        public bool HasAmbientTempLo { get => _hasAmbientTempLo; set => this.RaiseAndSetIfChanged(ref _hasAmbientTempLo, value); }
        public bool HasAmbientTempHi { get => _hasAmbientTempHi; set => this.RaiseAndSetIfChanged(ref _hasAmbientTempHi, value); }
        public bool HasShuntLoVolt { get => _hasShuntLoVolt; set => this.RaiseAndSetIfChanged(ref _hasShuntLoVolt, value); }
        public bool HasShuntHiVolt { get => _hasShuntHiVolt; set => this.RaiseAndSetIfChanged(ref _hasShuntHiVolt, value); }
        public bool HasShuntLoIdleVolt { get => _hasShuntLoIdleVolt; set => this.RaiseAndSetIfChanged(ref _hasShuntLoIdleVolt, value); }
        public bool HasShuntPeakCharge { get => _hasShuntPeakCharge; set => this.RaiseAndSetIfChanged(ref _hasShuntPeakCharge, value); }
        public bool HasShuntPeakDischg { get => _hasShuntPeakDischg; set => this.RaiseAndSetIfChanged(ref _hasShuntPeakDischg, value); }
        public bool IsCriticalRecovery { get => _isCriticalRecovery; set => this.RaiseAndSetIfChanged(ref _isCriticalRecovery, value); }
        public bool IsCriticalPrecharge { get => _isCriticalPrecharge; set => this.RaiseAndSetIfChanged(ref _isCriticalPrecharge, value); }
        /// <summary>
        /// Text produced by DataViewCalc from the whole cache, not from a single field.
        /// </summary>
        public string IsOnStateText { get => _isOnStateText; set => this.RaiseAndSetIfChanged(ref _isOnStateText, value); }
        public string MinCellVoltText { get => _minCellVoltText; set => this.RaiseAndSetIfChanged(ref _minCellVoltText, value); }
        public string MaxCellVoltText { get => _maxCellVoltText; set => this.RaiseAndSetIfChanged(ref _maxCellVoltText, value); }
        public string MinCellTempText { get => _minCellTempText; set => this.RaiseAndSetIfChanged(ref _minCellTempText, value); }
        public string MaxCellTempText { get => _maxCellTempText; set => this.RaiseAndSetIfChanged(ref _maxCellTempText, value); }
        public string AmbientTempText { get => _ambientTempText; set => this.RaiseAndSetIfChanged(ref _ambientTempText, value); }
        public string SupplyVoltText { get => _supplyVoltText; set => this.RaiseAndSetIfChanged(ref _supplyVoltText, value); }
        public string ShuntVoltText { get => _shuntVoltText; set => this.RaiseAndSetIfChanged(ref _shuntVoltText, value); }
        public string ShuntAmpText { get => _shuntAmpText; set => this.RaiseAndSetIfChanged(ref _shuntAmpText, value); }
        public string NomCapacityText { get => _nomCapacityText; set => this.RaiseAndSetIfChanged(ref _nomCapacityText, value); }

        /// <summary>
        /// Read by the view alongside the inverted Has* flags; these use the raw status flags
        /// instead.
        /// </summary>
        public bool HighlightLoCellVolt { get => _highlightLoCellVolt; set => this.RaiseAndSetIfChanged(ref _highlightLoCellVolt, value); }
        public bool HighlightHiCellVolt { get => _highlightHiCellVolt; set => this.RaiseAndSetIfChanged(ref _highlightHiCellVolt, value); }
        public bool HighlightLoCellTemp { get => _highlightLoCellTemp; set => this.RaiseAndSetIfChanged(ref _highlightLoCellTemp, value); }
        public bool HighlightHiCellTemp { get => _highlightHiCellTemp; set => this.RaiseAndSetIfChanged(ref _highlightHiCellTemp, value); }
        public bool HighlightLoAmbientTemp { get => _highlightLoAmbientTemp; set => this.RaiseAndSetIfChanged(ref _highlightLoAmbientTemp, value); }
        public bool HighlightHiAmbientTemp { get => _highlightHiAmbientTemp; set => this.RaiseAndSetIfChanged(ref _highlightHiAmbientTemp, value); }
        public bool HighlightLoSupplyVolt { get => _highlightLoSupplyVolt; set => this.RaiseAndSetIfChanged(ref _highlightLoSupplyVolt, value); }
        public bool HighlightHiSupplyVolt { get => _highlightHiSupplyVolt; set => this.RaiseAndSetIfChanged(ref _highlightHiSupplyVolt, value); }
        public bool HighlightLoShuntVolt { get => _highlightLoShuntVolt; set => this.RaiseAndSetIfChanged(ref _highlightLoShuntVolt, value); }
        public bool HighlightHiShuntVolt { get => _highlightHiShuntVolt; set => this.RaiseAndSetIfChanged(ref _highlightHiShuntVolt, value); }
        public bool HighlightLoShuntIdleVolt { get => _highlightLoShuntIdleVolt; set => this.RaiseAndSetIfChanged(ref _highlightLoShuntIdleVolt, value); }
        public bool HighlightShuntPeakAmpCharge { get => _highlightShuntPeakAmpCharge; set => this.RaiseAndSetIfChanged(ref _highlightShuntPeakAmpCharge, value); }
        public bool HighlightShuntPeakAmpDischg { get => _highlightShuntPeakAmpDischg; set => this.RaiseAndSetIfChanged(ref _highlightShuntPeakAmpDischg, value); }

        /// <summary>
        /// Copies every setup value from the schema into the model when isEdit is false; when
        /// isEdit is true nothing is copied and all properties keep their current values, so the
        /// call changes no state at all.
        /// </summary>
        public void Map(ControlCriticalSetupSchema setup, bool isEdit = false)
        {
            // A null schema returns at once with no property touched and no exception thrown,
            // whatever isEdit is.
            if (setup == null) return;
            // The whole copy sits under this test, which is why an edit-mode call leaves the
            // monitor switches as the model holds them for the highlight step that follows in the
            // cache-taking Map.
            if (!isEdit)
            {
                this.ControlMode = setup.ControlMode;
                // Integer division by 1000 drops the remainder: 59999 becomes 59 and any value
                // under 1000 becomes 0, so a round trip through MapSchema loses it, e.g. 2500 in,
                // 2 here, 2000 out.
                this.StartTimerInterval = setup.StartTimerInterval / 1000;
                this.StopTimerInterval = setup.StopTimerInterval / 1000;
                this.AutoRecovery = setup.AutoRecovery;
                this.IgnoreCellsOverdue = setup.IgnoreCellsOverdue;
                this.IgnoreShuntOverdue = setup.IgnoreShuntOverdue;
                this.MonitorRemoteOverdue = setup.MonitorRemoteOverdue;
                this.MonitorRestart = setup.MonitorRestart;
                this.RemoteCriticalWakeSleep = setup.RemoteCriticalWakeSleep;
                this.SkipStartupPreload = setup.SkipStartupPreload;
                this.StopChgDisPriorOff = setup.StopChgDisPriorOff;
                // Same truncating division as the start and stop intervals; both of these values
                // also return through MapSchema multiplied by 1000.
                this.PrechargeTimeInterval = setup.PrechargeTimeInterval / 1000;
                this.TimeoutManualOverride = setup.TimeoutManualOverride / 1000;
                this.RecoverSupplyGapVolt = setup.RecoverSupplyGapVolt;
                this.RecoverShuntChargeLimit = setup.RecoverShuntChargeLimit;
                this.RecoverShuntDischgLimit = setup.RecoverShuntDischgLimit;
                // Copied together with the recovery values rather than with the monitor switches
                // below; MapSchema still carries it back.
                this.MonitorShuntSocLo = setup.MonitorShuntSocLo;
                // Thresholds are copied unscaled; the model keeps whatever values the schema
                // carries, with no check that a low limit sits below its high one.
                this.CellVoltLo = setup.CellVoltLo;
                this.CellVoltHi = setup.CellVoltHi;
                this.CellTempLo = setup.CellTempLo;
                this.CellTempHi = setup.CellTempHi;
                this.AmbientTempLo = setup.AmbientTempLo;
                this.AmbientTempHi = setup.AmbientTempHi;
                this.SupplyVoltLo = setup.SupplyVoltLo;
                this.SupplyVoltHi = setup.SupplyVoltHi;
                this.ShuntVoltLo = setup.ShuntVoltLo;
                this.ShuntVoltHi = setup.ShuntVoltHi;
                this.ShuntVoltLoIdle = setup.ShuntVoltLoIdle;
                this.ShuntPeakCharge = setup.ShuntPeakCharge;
                this.ShuntPeakDischg = setup.ShuntPeakDischg;
                this.ShuntCrateCharge = setup.ShuntCrateCharge;
                this.ShuntCrateDischg = setup.ShuntCrateDischg;

                // Monitor switches are written last; the cache-taking Map reads them right after
                // this method returns to work out each highlight flag.
                this.MonitorCellVoltLo = setup.MonitorCellVoltLo;
                this.MonitorCellVoltHi = setup.MonitorCellVoltHi;
                this.MonitorCellTempLo = setup.MonitorCellTempLo;
                this.MonitorCellTempHi = setup.MonitorCellTempHi;
                this.MonitorAmbientLo = setup.MonitorAmbientLo;
                this.MonitorAmbientHi = setup.MonitorAmbientHi;
                this.MonitorSupplyLo = setup.MonitorSupplyLo;
                this.MonitorSupplyHi= setup.MonitorSupplyHi;
                this.MonitorShuntVoltLo = setup.MonitorShuntVoltLo;
                this.MonitorShuntVoltHi = setup.MonitorShuntVoltHi;
                this.MonitorShuntVoltLoIdle = setup.MonitorShuntVoltLoIdle;
                this.MonitorShuntPeakCharge = setup.MonitorShuntPeakCharge;
                this.MonitorShuntPeakDischg = setup.MonitorShuntPeakDischg;
            }
        }

        /// <summary>
        /// Refreshes the model from a data cache in a fixed order: the setup copy (subject to
        /// isEdit), then reading text and status flags, then timestamps, then highlight flags.
        /// Every cache member it reads is dereferenced directly, so data and each record it uses
        /// must be present.
        /// </summary>
        public void Map(IDataCache data, bool isEdit = false)
        {
            var setup = data.ControlCriticalSetup;
            var stat = data.ControlCriticalStatus;

            // Must run before the highlight lines so that they combine the status flags with the
            // monitor switches from this setup, or, in edit mode, with the switches the model
            // already holds.
            this.Map(setup, isEdit);
            
            // The only status value copied without inversion; the Has* flags below are all
            // negated.
            this.IsBattOkState = stat.IsBattOkState;
            // Built by DataViewCalc from the whole cache, so it can depend on more than the status
            // record.
            this.IsOnStateText = DataViewCalc.GetPlcCriticalStateText(data);
            // F2 formats with two decimals in the current culture, so a minimum cell voltage of
            // 3.456 shows as 3.46.
            this.MinCellVoltText = data.LiveCellStats.MinCellVolt.ToString("F2");
            this.MaxCellVoltText = data.LiveCellStats.MaxCellVolt.ToString("F2");
            // Each Has* property receives the negation of its status flag: when the status record
            // reports false, the property becomes true, and the reverse.
            this.HasCellsInVoltLo = !stat.hasCellsInVoltLo;
            this.HasCellsInVoltHi = !stat.hasCellsInVoltHi;
            // F0 rounds to a whole number, so a cell temperature of 24.6 shows as 25.
            this.MinCellTempText = data.LiveCellStats.MinCellTemp.ToString("F0");
            this.MaxCellTempText = data.LiveCellStats.MaxCellTemp.ToString("F0");
            this.HasCellsInTempLo = !stat.hasCellsInTempLo;
            this.HasCellsInTempHi = !stat.hasCellsInTempHi;
            // Ambient temperature comes from the system status record, not from the critical
            // status record used for the flags beside it.
            this.AmbientTempText = data.SystemStatus.AmbientTemp.ToString("F0");
            this.HasAmbientTempLo = !stat.hasAmbientTempLo;
            this.HasAmbientTempHi = !stat.hasAmbientTempHi;
            // F1 keeps one decimal, so a supply voltage of 13.27 shows as 13.3.
            this.SupplyVoltText = data.SystemStatus.SupplyVolt.ToString("F1");
            this.HasSupplyVoltLo = !stat.hasSupplyVoltLo;
            this.HasSupplyVoltHi = !stat.hasSupplyVoltHi;
            // Shunt voltage and current text come from DataViewCalc, which works from the whole
            // cache rather than one field.
            this.ShuntVoltText = DataViewCalc.GetShuntVoltText(data);
            this.HasShuntLoVolt = !stat.hasShuntLoVolt;
            this.HasShuntHiVolt = !stat.hasShuntHiVolt;
            this.HasShuntLoIdleVolt = !stat.hasShuntLoIdleVolt;
            this.ShuntAmpText = DataViewCalc.GetShuntAmpText(data);
            this.HasShuntPeakCharge = !stat.hasShuntPeakCharge;
            this.HasShuntPeakDischg = !stat.hasShuntPeakDischg;
            // The division by 1000 happens before formatting with three decimals, so if
            // NomCapacity_mAh is an integral type any remainder is lost before the three decimal
            // places are added.
            this.NomCapacityText = (data.ShuntSetup.NomCapacity_mAh / 1000).ToString("F3");
            // Both timestamps are taken from the records just read, so they describe the data this
            // call used, not the time of the call.
            this.SetupRxTime = setup.CollectRxTime;
            this.StatusRxTime = stat.CollectRxTime;

            // Each highlight needs the raw status flag, not the inverted Has* value, and the
            // monitor switch: a low cell voltage reported while MonitorCellVoltLo is off gives
            // false here.
            this.HighlightLoCellVolt = stat.hasCellsInVoltLo && this.MonitorCellVoltLo;
            this.HighlightHiCellVolt = stat.hasCellsInVoltHi && this.MonitorCellVoltHi;
            this.HighlightLoCellTemp = stat.hasCellsInTempLo && this.MonitorCellTempLo;
            this.HighlightHiCellTemp = stat.hasCellsInTempHi && this.MonitorCellTempHi;
            this.HighlightLoAmbientTemp = stat.hasAmbientTempLo && this.MonitorAmbientLo;
            this.HighlightHiAmbientTemp = stat.hasAmbientTempHi && this.MonitorAmbientHi;
            this.HighlightLoSupplyVolt = stat.hasSupplyVoltLo && this.MonitorSupplyLo;
            this.HighlightHiSupplyVolt = stat.hasSupplyVoltHi && this.MonitorSupplyHi;
            // The three shunt-voltage highlights each pair one status flag with one switch; the
            // idle variant uses MonitorShuntVoltLoIdle, not MonitorShuntVoltLo.
            this.HighlightLoShuntVolt = stat.hasShuntLoVolt && this.MonitorShuntVoltLo;
            this.HighlightHiShuntVolt = stat.hasShuntHiVolt && this.MonitorShuntVoltHi;
            this.HighlightLoShuntIdleVolt = stat.hasShuntLoIdleVolt && this.MonitorShuntVoltLoIdle;
            // Peak-current highlights follow the same rule, pairing the charge and discharge flags
            // with their own switches.
            this.HighlightShuntPeakAmpCharge = stat.hasShuntPeakCharge && this.MonitorShuntPeakCharge;
            this.HighlightShuntPeakAmpDischg = stat.hasShuntPeakDischg && this.MonitorShuntPeakDischg;
        }

        /// <summary>
        /// Builds a new schema object from the setup properties each call, so later changes to the
        /// returned object do not reach the model; status flags, display text, highlight flags,
        /// timestamps and SetupVers are not included.
        /// </summary>
        public ControlCriticalSetupSchema MapSchema()
        {
            // Timers are multiplied back by 1000 in uint arithmetic, so a model value of 4294968
            // or more gives a product beyond uint's range, and a value read through Map returns
            // only whole thousands of the original, e.g. 2500 in, 2 in the model, 2000 out.
            return new ControlCriticalSetupSchema()
            {
                ControlMode = this.ControlMode,
                StartTimerInterval = this.StartTimerInterval * 1000,
                StopTimerInterval = this.StopTimerInterval * 1000,
                PrechargeTimeInterval = this.PrechargeTimeInterval * 1000,
                TimeoutManualOverride = this.TimeoutManualOverride * 1000,

                CellVoltLo = this.CellVoltLo,
                CellVoltHi = this.CellVoltHi,
                CellTempLo = this.CellTempLo,
                CellTempHi = this.CellTempHi,
                AmbientTempLo = this.AmbientTempLo,
                AmbientTempHi = this.AmbientTempHi,
                SupplyVoltLo = this.SupplyVoltLo,
                SupplyVoltHi = this.SupplyVoltHi,
                ShuntVoltLo = this.ShuntVoltLo,
                ShuntVoltHi = this.ShuntVoltHi,
                ShuntVoltLoIdle = this.ShuntVoltLoIdle,
                ShuntPeakCharge = this.ShuntPeakCharge,
                ShuntPeakDischg = this.ShuntPeakDischg,
                ShuntCrateCharge = this.ShuntCrateCharge,
                ShuntCrateDischg = this.ShuntCrateDischg,

                AutoRecovery = this.AutoRecovery,
                IgnoreCellsOverdue = this.IgnoreCellsOverdue,
                IgnoreShuntOverdue = this.IgnoreShuntOverdue,
                MonitorRemoteOverdue = this.MonitorRemoteOverdue,
                MonitorRestart = this.MonitorRestart,
                RemoteCriticalWakeSleep = this.RemoteCriticalWakeSleep,
                SkipStartupPreload = this.SkipStartupPreload,
                StopChgDisPriorOff = this.StopChgDisPriorOff,
                RecoverShuntChargeLimit = this.RecoverShuntChargeLimit,
                RecoverShuntDischgLimit = this.RecoverShuntDischgLimit,
                RecoverSupplyGapVolt = this.RecoverSupplyGapVolt,

                MonitorCellVoltLo = this.MonitorCellVoltLo,
                MonitorCellVoltHi = this.MonitorCellVoltHi,
                MonitorCellTempLo = this.MonitorCellTempLo,
                MonitorCellTempHi = this.MonitorCellTempHi,
                MonitorAmbientLo = this.MonitorAmbientLo,
                MonitorAmbientHi = this.MonitorAmbientHi,
                MonitorSupplyLo = this.MonitorSupplyLo,
                MonitorSupplyHi = this.MonitorSupplyHi,
                MonitorShuntVoltLo = this.MonitorShuntVoltLo,
                MonitorShuntVoltHi = this.MonitorShuntVoltHi,
                MonitorShuntVoltLoIdle = this.MonitorShuntVoltLoIdle,
                MonitorShuntPeakCharge = this.MonitorShuntPeakCharge,
                MonitorShuntPeakDischg = this.MonitorShuntPeakDischg,
                MonitorShuntSocLo = this.MonitorShuntSocLo
            };
        }

    }
}
