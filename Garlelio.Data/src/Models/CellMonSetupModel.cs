using System;
using ReactiveUI;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Newtonsoft.Json;
using Garlelio.Localization;

namespace Garlelio.Data.Models {
    /// <summary>
    /// The data model for Cell Monitor RS485 setup.
    /// </summary>
    public class CellMonSetupModel : ReactiveObject, ICellGroupSetupSchema {
        private ushort _prevRxOpParamNodeId;
        private ushort _prevRxOpStatusNodeId;
        private ushort _prevRxOpStatusUsn;
        private DateTime _statusRxTime;
        private DateTime _setupRxTime;
        private bool _allowEntireRange;
        private ushort _firstNodeID;
        private ushort _entireFirstNodeID;
        private ushort _lastNodeID;
        private ushort _entireLastNodeID;
        private bool _diffNomCellsInSeries;
        private ushort _nomCellsInSeries;
        private BattTypes _battTypeID;
        private decimal _loCellVolt;
        private decimal _nomCellVolt;
        private decimal _bypassVoltLevel;
        private decimal _hiCellVolt;
        private sbyte _loCellTemp;
        private sbyte _hiCellTemp;
        private sbyte _loIgnoreTemp;
        private CellMonTypes _cellMonTypeID;
        private decimal _bypassAmpLimit;
        private sbyte _bypassTempLimit;
        private decimal _bypassImpedance;
        private BypassExtraModes _bypassExtraMode;
        private decimal _bypassCellVoltDiff;
        private decimal _bypassCellVoltBanding;
        private decimal _bypassLoVoltCutout;
        private decimal _bypassShuntSocLo;
        private ushort _bypassExtraInterval;
        private ushort _bypassStableInterval;
        private decimal _bypassShuntChargeLimit;
        private decimal _bypassShuntDischgLimit;
        private decimal _bypassExtraAmpLimit;
        private bool _preloadInitRange;
        private bool _reducedBalTime;
        private CmuPollerModes _pollerMode;
        private string _pollerStatus;
        private string _minCellVolt;
        private string _maxCellVolt;
        private string _minCellTemp;
        private string _maxCellTemp;
        private string _repeatCellV;
        private string _commTicks;
        private bool _isBattTypeCustom;
        private bool _isCellMonCustom;
        private bool _isBypassExtraMode;
        private bool _isCellVoltDiff;
        private string _cellVoltDiff;
        private bool _isBypassLoVoltCutout;
        private string _cellVoltMin;
        private bool _isShuntSocLo;
        private string _shuntSoc;
        private bool _hasBypassTempRelief;
        private bool _isStableInterval;
        private string _stableInterval;
        private bool _isChargeLimit;
        private string _shuntAmp;
        private bool _isDischgLimit;
        private bool _highlightPollerMode;
        private bool _highlightPollerStatus;
        private bool _highlightBypassTempRelief;
        private bool _highlightBypassLoVoltCutout;
        private bool _highlightChargeLimit;
        private bool _highlightDischgLimit;
        private bool _highlightShuntSocLo;
        private bool _highlightStableInterval;

        /// <summary>
        /// Cell Monitor RawSleepVolt
        /// </summary>
        public ushort RawSleepVolt { get; set; }

        /// <summary>
        /// Cell Monitor SetupVers
        /// </summary>
        public ushort SetupVers { get; set; }

        /// <summary>
        /// Status received timestamp.
        /// </summary>
        public DateTime StatusRxTime {
            get { return _statusRxTime; }
            set { this.RaiseAndSetIfChanged(ref _statusRxTime, value); }
        }

        /// <summary>
        /// Setup received timestamp.
        /// </summary>
        public DateTime SetupRxTime {
            get { return _setupRxTime; }
            set { this.RaiseAndSetIfChanged(ref _setupRxTime, value); }
        }

        /// <summary>
        /// Flag to monitor entire mon range
        /// </summary>
        public bool AllowEntireRange {
            get { return _allowEntireRange; }
            set { this.RaiseAndSetIfChanged(ref _allowEntireRange, value); }
        }

        /// <summary>
        /// Cell Monitor first node ID
        /// </summary>
        public ushort FirstNodeID {
            get { return _firstNodeID; }
            set { this.RaiseAndSetIfChanged(ref _firstNodeID, value); }
        }

        /// <summary>
        /// Cell Monitor Entire first node ID
        /// </summary>
        public ushort EntireFirstNodeID {
            get { return _entireFirstNodeID; }
            set { this.RaiseAndSetIfChanged(ref _entireFirstNodeID, value); }
        }

        /// <summary>
        /// Cell Monitor last node ID
        /// </summary>
        public ushort LastNodeID {
            get { return _lastNodeID; }
            set { this.RaiseAndSetIfChanged(ref _lastNodeID, value); }
        }

        /// <summary>
        /// Cell Monitor Entire last node ID
        /// </summary>
        public ushort EntireLastNodeID {
            get { return _entireLastNodeID; }
            set { this.RaiseAndSetIfChanged(ref _entireLastNodeID, value); }
        }

        /// <summary>
        /// Cell Monitor indicator for different nominal cells in series
        /// </summary>
        public bool DiffNomCellsInSeries {
            get { return _diffNomCellsInSeries; }
            set { this.RaiseAndSetIfChanged(ref _diffNomCellsInSeries, value); }
        }

        /// <summary>
        /// Cell Monitor nominal cells in series
        /// </summary>
        public ushort NomCellsInSeries {
            get { return _nomCellsInSeries; }
            set { this.RaiseAndSetIfChanged(ref _nomCellsInSeries, value); }
        }

        /// <summary>
        /// Battery type
        /// </summary>
        public BattTypes BattTypeID {
            get { return _battTypeID; }
            set { this.RaiseAndSetIfChanged(ref _battTypeID, value); }
        }

        /// <summary>
        /// Low cell volt value
        /// </summary>
        public decimal LoCellVolt {
            get { return _loCellVolt; }
            set { this.RaiseAndSetIfChanged(ref _loCellVolt, value); }
        }

        /// <summary>
        /// Nominal cell volt value
        /// </summary>
        public decimal NomCellVolt {
            get { return _nomCellVolt; }
            set { this.RaiseAndSetIfChanged(ref _nomCellVolt, value); }
        }

        /// <summary>
        /// Bypass volt level
        /// </summary>
        public decimal BypassVoltLevel {
            get { return _bypassVoltLevel; }
            set { this.RaiseAndSetIfChanged(ref _bypassVoltLevel, value); }
        }

        /// <summary>
        /// High cell volt value
        /// </summary>
        public decimal HiCellVolt {
            get { return _hiCellVolt; }
            set { this.RaiseAndSetIfChanged(ref _hiCellVolt, value); }
        }

        /// <summary>
        /// Low cell temp value
        /// </summary>
        public sbyte LoCellTemp {
            get { return _loCellTemp; }
            set { this.RaiseAndSetIfChanged(ref _loCellTemp, value); }
        }

        /// <summary>
        /// High cell temp value
        /// </summary>
        public sbyte HiCellTemp {
            get { return _hiCellTemp; }
            set { this.RaiseAndSetIfChanged(ref _hiCellTemp, value); }
        }

        /// <summary>
        /// Low ignore temp limit
        /// </summary>
        public sbyte LoIgnoreTemp {
            get { return _loIgnoreTemp; }
            set { this.RaiseAndSetIfChanged(ref _loIgnoreTemp, value); }
        }

        /// <summary>
        /// Celll Monitor RS485 type
        /// </summary>
        public CellMonTypes CellMonTypeID {
            get { return _cellMonTypeID; }
            set { this.RaiseAndSetIfChanged(ref _cellMonTypeID, value); }
        }

        /// <summary>
        /// Maximum bypass Amp value
        /// </summary>
        public decimal BypassAmpLimit {
            get { return _bypassAmpLimit; }
            set { this.RaiseAndSetIfChanged(ref _bypassAmpLimit, value); }
        }

        /// <summary>
        /// Maxmimum bypass temp value
        /// </summary>
        public sbyte BypassTempLimit {
            get { return _bypassTempLimit; }
            set { this.RaiseAndSetIfChanged(ref _bypassTempLimit, value); }
        }

        /// <summary>
        /// Bypass impedance value
        /// </summary>
        public decimal BypassImpedance {
            get { return _bypassImpedance; }
            set { this.RaiseAndSetIfChanged(ref _bypassImpedance, value); }
        }

        /// <summary>
        /// Bypass extra modes
        /// </summary>
        public BypassExtraModes BypassExtraMode {
            get { return _bypassExtraMode; }
            set { this.RaiseAndSetIfChanged(ref _bypassExtraMode, value); }
        }

        /// <summary>
        /// Cell volt different limit for "extra" mode
        /// </summary>
        public decimal BypassCellVoltDiff {
            get { return _bypassCellVoltDiff; }
            set { this.RaiseAndSetIfChanged(ref _bypassCellVoltDiff, value); }
        }

        /// <summary>
        /// Cell volt banding
        /// </summary>
        public decimal BypassCellVoltBanding {
            get { return _bypassCellVoltBanding; }
            set { this.RaiseAndSetIfChanged(ref _bypassCellVoltBanding, value); }
        }

        /// <summary>
        /// Low volt cutout limit
        /// </summary>
        public decimal BypassLoVoltCutout {
            get { return _bypassLoVoltCutout; }
            set { this.RaiseAndSetIfChanged(ref _bypassLoVoltCutout, value); }
        }

        /// <summary>
        /// Soc low limit
        /// </summary>
        public decimal BypassShuntSocLo {
            get { return _bypassShuntSocLo; }
            set { this.RaiseAndSetIfChanged(ref _bypassShuntSocLo, value); }
        }

        /// <summary>
        /// Bypass extra interval
        /// </summary>
        public ushort BypassExtraInterval {
            get { return _bypassExtraInterval; }
            set { this.RaiseAndSetIfChanged(ref _bypassExtraInterval, value); }
        }

        /// <summary>
        /// Bypass stable interval
        /// </summary>
        public ushort BypassStableInterval {
            get { return _bypassStableInterval; }
            set { this.RaiseAndSetIfChanged(ref _bypassStableInterval, value); }
        }

        /// <summary>
        /// Shunt charge current limit
        /// </summary>
        public decimal BypassShuntChargeLimit {
            get { return _bypassShuntChargeLimit; }
            set { this.RaiseAndSetIfChanged(ref _bypassShuntChargeLimit, value); }
        }

        /// <summary>
        /// Shunt discharge current limit
        /// </summary>
        public decimal BypassShuntDischgLimit {
            get { return _bypassShuntDischgLimit; }
            set { this.RaiseAndSetIfChanged(ref _bypassShuntDischgLimit, value); }
        }

        /// <summary>
        /// Maximum extra discharge Amp value
        /// </summary>
        public decimal BypassExtraAmpLimit {
            get { return _bypassExtraAmpLimit; }
            set { this.RaiseAndSetIfChanged(ref _bypassExtraAmpLimit, value); }
        }

        /// <summary>
        /// Flag for cell monitor's preload setting
        /// </summary>
        public bool PreloadInitRange {
            get { return _preloadInitRange; }
            set { this.RaiseAndSetIfChanged(ref _preloadInitRange, value); }
        }

        /// <summary>
        /// Flag for cell monitor's reduced balance time setting
        /// </summary>
        public bool ReducedBalTime {
            get { return _reducedBalTime; }
            set { this.RaiseAndSetIfChanged(ref _reducedBalTime, value); }
        }

        /// <summary>
        /// Group monitor poller mode
        /// </summary>
        public CmuPollerModes PollerMode {
            get { return _pollerMode; }
            set { this.RaiseAndSetIfChanged(ref _pollerMode, value); }
        }

        /// <summary>
        /// Group monitor poller status
        /// </summary>
        public string PollerStatus {
            get { return _pollerStatus; }
            set { this.RaiseAndSetIfChanged(ref _pollerStatus, value); }
        }

        /// <summary>
        /// Group monitor minimum cell volt
        /// </summary>
        public string MinCellVolt {
            get { return _minCellVolt; }
            set { this.RaiseAndSetIfChanged(ref _minCellVolt, value); }
        }

        /// <summary>
        /// Group monitor maximum cell volt
        /// </summary>
        public string MaxCellVolt {
            get { return _maxCellVolt; }
            set { this.RaiseAndSetIfChanged(ref _maxCellVolt, value); }
        }

        /// <summary>
        /// Group monitor minumum cell temperature
        /// </summary>
        public string MinCellTemp {
            get { return _minCellTemp; }
            set { this.RaiseAndSetIfChanged(ref _minCellTemp, value); }
        }

        /// <summary>
        /// Group monitor maximum cell temperature
        /// </summary>
        public string MaxCellTemp {
            get { return _maxCellTemp; }
            set { this.RaiseAndSetIfChanged(ref _maxCellTemp, value); }
        }

        /// <summary>
        /// Group monitor repeat cell volt
        /// </summary>
        public string RepeatCellV {
            get { return _repeatCellV; }
            set { this.RaiseAndSetIfChanged(ref _repeatCellV, value); }
        }

        /// <summary>
        /// Group monitor comminucation ticks
        /// </summary>
        public string CommTicks {
            get { return _commTicks; }
            set { this.RaiseAndSetIfChanged(ref _commTicks, value); }
        }

        /// <summary>
        /// Flag for custom batt type Low, Nom & High Cell Voltages
        /// </summary>
        public bool IsBattTypeCustom {
            get { return _isBattTypeCustom; }
            set { this.RaiseAndSetIfChanged(ref _isBattTypeCustom, value); }
        }

        /// <summary>
        /// Flag for custom cell monitor type options
        /// </summary>
        public bool IsCellMonCustom {
            get { return _isCellMonCustom; }
            set { this.RaiseAndSetIfChanged(ref _isCellMonCustom, value); }
        }

        /// <summary>
        /// Flag for bypass extra modes options.
        /// </summary>
        public bool IsBypassExtraMode {
            get { return _isBypassExtraMode; }
            set { this.RaiseAndSetIfChanged(ref _isBypassExtraMode, value); }
        }

        /// <summary>
        /// Flag for active cell voltage difference
        /// </summary>
        public bool IsCellVoltDiff {
            get { return _isCellVoltDiff; }
            set { this.RaiseAndSetIfChanged(ref _isCellVoltDiff, value); }
        }

        /// <summary>
        /// Cell voltage diifference
        /// </summary>
        public string CellVoltDiff {
            get { return _cellVoltDiff; }
            set { this.RaiseAndSetIfChanged(ref _cellVoltDiff, value); }
        }

        /// <summary>
        /// Flag for active low voltage cutout
        /// </summary>
        public bool IsBypassLoVoltCutout {
            get { return _isBypassLoVoltCutout; }
            set { this.RaiseAndSetIfChanged(ref _isBypassLoVoltCutout, value); }
        }

        /// <summary>
        /// Minimum cell voltage
        /// </summary>
        public string CellVoltMin {
            get { return _cellVoltMin; }
            set { this.RaiseAndSetIfChanged(ref _cellVoltMin, value); }
        }

        /// <summary>
        /// Flag for active soc low
        /// </summary>
        public bool IsShuntSocLo {
            get { return _isShuntSocLo; }
            set { this.RaiseAndSetIfChanged(ref _isShuntSocLo, value); }
        }

        /// <summary>
        /// Battery charge percentage
        /// </summary>
        public string ShuntSoc {
            get { return _shuntSoc; }
            set { this.RaiseAndSetIfChanged(ref _shuntSoc, value); }
        }

        /// <summary>
        /// Flag for temperature relief mode
        /// </summary>
        public bool HasBypassTempRelief {
            get { return _hasBypassTempRelief; }
            set { this.RaiseAndSetIfChanged(ref _hasBypassTempRelief, value); }
        }

        /// <summary>
        /// Flag for stability interval
        /// </summary>
        public bool IsStableInterval {
            get { return _isStableInterval; }
            set { this.RaiseAndSetIfChanged(ref _isStableInterval, value); }
        }

        /// <summary>
        /// Stability interval
        /// </summary>
        public string StableInterval {
            get { return _stableInterval; }
            set { this.RaiseAndSetIfChanged(ref _stableInterval, value); }
        }

        /// <summary>
        /// Flag for active charge limit
        /// </summary>
        public bool IsChargeLimit {
            get { return _isChargeLimit; }
            set { this.RaiseAndSetIfChanged(ref _isChargeLimit, value); }
        }

        /// <summary>
        /// Shunt Amp value
        /// </summary>
        public string ShuntAmp {
            get { return _shuntAmp; }
            set { this.RaiseAndSetIfChanged(ref _shuntAmp, value); }
        }

        /// <summary>
        /// Flag for active discharge limit
        /// </summary>
        public bool IsDischgLimit {
            get { return _isDischgLimit; }
            set { this.RaiseAndSetIfChanged(ref _isDischgLimit, value); }
        }

        /// <summary>
        /// Flag for warning Idle Poller mode
        /// </summary>
        public bool HighlightPollerMode {
            get { return _highlightPollerMode; }
            set { this.RaiseAndSetIfChanged(ref _highlightPollerMode, value); }
        }

        /// <summary>
        /// Flag for warning Poller status
        /// </summary>
        public bool HighlightPollerStatus {
            get { return _highlightPollerStatus; }
            set { this.RaiseAndSetIfChanged(ref _highlightPollerStatus, value); }
        }

        /// <summary>
        /// Flag for warning Shunt discharge high after temperature relief
        /// </summary>
        public bool HighlightBypassTempRelief {
            get { return _highlightBypassTempRelief; }
            set { this.RaiseAndSetIfChanged(ref _highlightBypassTempRelief, value); }
        }

        /// <summary>
        /// Flag for warning Shunt discharge high after low cell voltage
        /// </summary>
        public bool HighlightBypassLoVoltCutout {
            get { return _highlightBypassLoVoltCutout; }
            set { this.RaiseAndSetIfChanged(ref _highlightBypassLoVoltCutout, value); }
        }

        /// <summary>
        /// Flag for warning Shunt charging at max current
        /// </summary>
        public bool HighlightChargeLimit {
            get { return _highlightChargeLimit; }
            set { this.RaiseAndSetIfChanged(ref _highlightChargeLimit, value); }
        }

        /// <summary>
        /// Flag for warning Shunt typically discharging at max current
        /// </summary>
        public bool HighlightDischgLimit {
            get { return _highlightDischgLimit; }
            set { this.RaiseAndSetIfChanged(ref _highlightDischgLimit, value); }
        }

        /// <summary>
        /// Flag for warning Shunt discharge high after low SoC reading
        /// </summary>
        public bool HighlightShuntSocLo {
            get { return _highlightShuntSocLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightShuntSocLo, value); }
        }

        /// <summary>
        /// Flag for warning Pack idle and all cells balanced above .. volts
        /// </summary>
        public bool HighlightStableInterval {
            get { return _highlightStableInterval; }
            set { this.RaiseAndSetIfChanged(ref _highlightStableInterval, value); }
        }


        /// <summary>
        /// Maps data for Cell Monitor Setup.
        /// </summary>
        /// <param name="setup">CellGroupSetupSchema data.</param>
        public void Map(CellGroupSetupSchema setup, bool isEdit = false) {
            // A null setup leaves every property unchanged. With isEdit set, nothing is copied
            // either, so values the user is editing are not overwritten by the next device read.
            if (setup != null) {
                if (!isEdit) {
                    AllowEntireRange = setup.AllowEntireRange;
                    FirstNodeID = setup.FirstNodeID;
                    LastNodeID = setup.LastNodeID;
                    EntireFirstNodeID = setup.EntireFirstNodeID;
                    EntireLastNodeID = setup.EntireLastNodeID;
                    DiffNomCellsInSeries = setup.DiffNomCellsInSeries;
                    NomCellsInSeries = setup.NomCellsInSeries;
                    BattTypeID = setup.BattTypeID;
                    LoCellVolt = setup.LoCellVolt;
                    NomCellVolt = setup.NomCellVolt;
                    BypassVoltLevel = setup.BypassVoltLevel;
                    HiCellVolt = setup.HiCellVolt;
                    LoCellTemp = setup.LoCellTemp;
                    HiCellTemp = setup.HiCellTemp;
                    LoIgnoreTemp = setup.LoIgnoreTemp;
                    CellMonTypeID = setup.CellMonTypeID;
                    BypassAmpLimit = setup.BypassAmpLimit;
                    BypassTempLimit = setup.BypassTempLimit;
                    BypassImpedance = setup.BypassImpedance;
                    BypassExtraMode = setup.BypassExtraMode;
                    BypassCellVoltDiff = setup.BypassCellVoltDiff;
                    BypassCellVoltBanding = setup.BypassCellVoltBanding;
                    BypassLoVoltCutout = setup.BypassLoVoltCutout;
                    BypassShuntSocLo = setup.BypassShuntSocLo;
                    // The device value is divided by 1000 with integer division, so any remainder
                    // is dropped: 2500 becomes 2. MapSchema multiplies by 1000 to reverse this, so
                    // a round trip gives 2000, not 2500.
                    BypassExtraInterval = (ushort)(setup.BypassExtraInterval / 1000);
                    // The device value is divided by 50 with integer division: 275 becomes 5, and
                    // MapSchema writes back 250. The same factor of 50 is used for the displayed
                    // StableInterval below.
                    BypassStableInterval = (ushort)(setup.BypassStableInterval / 50);
                    BypassShuntChargeLimit = setup.BypassShuntChargeLimit;
                    BypassShuntDischgLimit = setup.BypassShuntDischgLimit;
                    BypassExtraAmpLimit = setup.BypassExtraAmpLimit;
                    PreloadInitRange = setup.PreloadInitRange;
                    ReducedBalTime = setup.ReducedBalTime;
                    // The custom and extra-mode flags are recomputed from the incoming IDs so they
                    // always match the values just copied in.
                    CheckBattType(setup.BattTypeID);
                    CheckCellMonType(setup.CellMonTypeID);
                    CheckBypassExtra(setup.BypassExtraMode);
                }
            }
        }

        /// <summary>
        /// Maps data for Cell Monitor setup.
        /// </summary>
        public void Map(IDataCache data, bool isEdit = false) {
            // Every cache section is read without a null check, so each one must be populated
            // before this overload is called.
            var stats = data.LiveCellStats;
            var shunt = data.ShuntStatus;
            var setup = data.CellGroupSetup;
            var status = data.CellGroupStatus;
            var charge = data.ControlChargeStatus;
            var grp = data.CellGroupStatus;

            // The setup is copied first, but the warning checks below compare against the cache's
            // setup object directly, not against these model properties.
            Map(setup, isEdit);

            #region Warning Conditions.
            // Spread between the highest and lowest live cell, for example 3.42 - 3.35 = 0.07. It
            // is flagged only when strictly greater than the configured difference, so an equal
            // value does not count.
            var cellVoltDiff = stats.MaxCellVolt - stats.MinCellVolt;
            CellVoltDiff = cellVoltDiff.ToString("F2");
            var isCellVoltDiff = cellVoltDiff > setup.BypassCellVoltDiff;
            IsCellVoltDiff = isCellVoltDiff;

            // True while the lowest cell is strictly above the cutout level. Its negation feeds
            // HighlightBypassLoVoltCutout.
            var isBypassLoVoltCutout = stats.MinCellVolt > setup.BypassLoVoltCutout;
            IsBypassLoVoltCutout = isBypassLoVoltCutout;
            CellVoltMin = stats.MinCellVolt.ToString("F2");

            // True while the shunt state of charge is strictly above the configured low limit. It
            // is shown with one decimal place.
            var isShuntSocLo = shunt.SoC > setup.BypassShuntSocLo;
            IsShuntSocLo = isShuntSocLo;
            ShuntSoc = shunt.SoC.ToString("F1");

            HasBypassTempRelief = charge.hasBypassTempRelief;

            // The raw RepeatCellV count is compared with the raw device BypassStableInterval, not
            // the divided model value. The display divides by 50 with integer division, so 320
            // shows as "6".
            var isStableInterval = grp.RepeatCellV > setup.BypassStableInterval;
            IsStableInterval = isStableInterval;
            StableInterval = (grp.RepeatCellV / 50).ToString();

            // Only positive shunt current, meaning charging, can set this flag, and the current
            // must stay strictly below the charge limit. Zero current sets neither this flag nor
            // the discharge flag.
            var isChargeLimit = shunt.Amp > decimal.Zero && shunt.Amp < setup.BypassShuntChargeLimit;
            IsChargeLimit = isChargeLimit;
            ShuntAmp = shunt.Amp.ToString("F2");

            // Only negative current, meaning discharging, is considered, and its magnitude is
            // compared. For example, -12.5 A against a limit of 20 gives true.
            var isDischgLimit = shunt.Amp < decimal.Zero && Math.Abs(shunt.Amp) < setup.BypassShuntDischgLimit;
            IsDischgLimit = isDischgLimit;
            #endregion

            // Poller mode and the readings below come from CellGroupStatus. The same object is
            // referenced as both status and grp.
            PollerMode = grp.PollerMode;

            MinCellVolt = grp.MinCellVolt.ToString("F2");
            MaxCellVolt = grp.MaxCellVolt.ToString("F2");
            MinCellTemp = grp.MinCellTemp.ToString("F0");
            MaxCellTemp = grp.MaxCellTemp.ToString("F0");
            RepeatCellV = grp.RepeatCellV.ToString();
            // Shown as "tx / rx", for example "120 / 118".
            CommTicks = $"{grp.TxCmdTicks} / {grp.RxCmdTicks}";

            string pollerStatus;
            // In idle mode the poller status is always Idle, whatever the node IDs show.
            if (grp.PollerMode == CmuPollerModes.Idle) {
                pollerStatus = AppResources.Lbl_Idle;
            } else {
                // The poller counts as running when any of the three received IDs differs from the
                // values saved on the previous call. If all three are unchanged since the last
                // refresh, it is reported as timed out. The saved values start at zero, so the
                // first call reports a timeout if the device also reports zeros.
                if (_prevRxOpParamNodeId != grp.RxOpParam_NodeID
                    || _prevRxOpStatusNodeId != grp.RxOpStatus_NodeID
                    || _prevRxOpStatusUsn != grp.RxOpStatus_USN) {
                    pollerStatus = AppResources.Lbl_Running;
                } else {
                    pollerStatus = AppResources.Lbl_Timeout;
                }
            }

            // Only EXTRA_LVL3 enables the highlight warnings below. Other nonzero extra modes
            // still set IsBypassExtraMode but raise no highlights.
            var isExtraMode = setup.BypassExtraMode == BypassExtraModes.AutoLevel;

            PollerStatus = pollerStatus;
            // Timeout is detected by comparing against the localized label just assigned, so both
            // sides always use the same resource string.
            HighlightPollerStatus = pollerStatus == AppResources.Lbl_Timeout;

            // Any mode other than POLLER_ACTIVE is highlighted, including IDLE.
            HighlightPollerMode = (grp.PollerMode != CmuPollerModes.Normal);
            // The & operator combines plain booleans here. Every highlight is false unless extra
            // mode level 3 is selected.
            HighlightBypassTempRelief = charge.hasBypassTempRelief & isExtraMode;
            HighlightBypassLoVoltCutout = !isBypassLoVoltCutout & isExtraMode;
            // Charging current at or above the charge limit is highlighted. Zero or negative
            // current never is.
            HighlightChargeLimit = (shunt.Amp > decimal.Zero && !isChargeLimit) & isExtraMode;
            // Discharging current whose magnitude is at or above the discharge limit is
            // highlighted. Zero or positive current never is.
            HighlightDischgLimit = (shunt.Amp < decimal.Zero && !isDischgLimit) & isExtraMode;
            HighlightShuntSocLo = !isShuntSocLo & isExtraMode;
            HighlightStableInterval = !isStableInterval & isExtraMode;

            // These IDs must be saved after the poller status comparison above. Saving them
            // earlier would make every refresh look unchanged and report a timeout.
            _prevRxOpParamNodeId = grp.RxOpParam_NodeID;
            _prevRxOpStatusNodeId = grp.RxOpStatus_NodeID;
            _prevRxOpStatusUsn = grp.RxOpStatus_USN;

            // Receive times are taken from the cache sections themselves, so they are updated even
            // when isEdit suppressed the copy.
            SetupRxTime = setup.CollectRxTime;
            StatusRxTime = status.CollectRxTime;
        }

        /// <summary>
        /// Maps Cell Monitor model to schema model.
        /// </summary>
        /// <returns>Mapped CellGroupSetupSchema</returns>
        public CellGroupSetupSchema MapSchema() {
            // Converts the model back into device form. The interval fields are scaled back up by
            // 1000 and 50, which reverses the division in Map. Because the results are cast to
            // ushort, only extra intervals up to 65 and stable intervals up to 1310 keep their
            // value.
            var setup = new CellGroupSetupSchema {
                BattTypeID = BattTypeID,
                CellMonTypeID = CellMonTypeID,
                BypassExtraMode = BypassExtraMode,
                FirstNodeID = FirstNodeID,
                LastNodeID = LastNodeID,
                NomCellVolt = NomCellVolt,
                LoCellVolt = LoCellVolt,
                HiCellVolt = HiCellVolt,
                LoCellTemp = LoCellTemp,
                HiCellTemp = HiCellTemp,
                LoIgnoreTemp = LoIgnoreTemp,
                BypassVoltLevel = BypassVoltLevel,
                BypassAmpLimit = BypassAmpLimit,
                BypassTempLimit = BypassTempLimit,
                BypassImpedance = BypassImpedance,
                AllowEntireRange = AllowEntireRange,
                EntireFirstNodeID = EntireFirstNodeID,
                EntireLastNodeID = EntireLastNodeID,
                DiffNomCellsInSeries = DiffNomCellsInSeries,
                NomCellsInSeries = NomCellsInSeries,
                PreloadInitRange = PreloadInitRange,
                ReducedBalTime = ReducedBalTime,
                BypassShuntChargeLimit = BypassShuntChargeLimit,
                BypassShuntDischgLimit = BypassShuntDischgLimit,
                BypassShuntSocLo = BypassShuntSocLo,
                BypassCellVoltBanding = BypassCellVoltBanding,
                BypassCellVoltDiff = BypassCellVoltDiff,
                BypassLoVoltCutout = BypassLoVoltCutout,
                BypassExtraInterval = (ushort)(BypassExtraInterval * 1000),
                BypassStableInterval = (ushort)(BypassStableInterval * 50),
                BypassExtraAmpLimit = BypassExtraAmpLimit
            };

            return setup;
        }

        /// <summary>
        /// Checks the batt type set to determine if custom was selected.
        /// </summary>
        /// <param name="type">Batt type</param>
        internal void CheckBattType(BattTypes type) {
            // Drives whether the low, nominal and high cell voltages are user editable.
            IsBattTypeCustom = type == BattTypes.Custom;
        }

        /// <summary>
        /// Checks the cell monitor type set to determine if custom was selected.
        /// </summary>
        /// <param name="type">Cell monitor type</param>
        internal void CheckCellMonType(CellMonTypes type) {
            // Drives whether the cell monitor bypass options are user editable.
            IsCellMonCustom = type == CellMonTypes.Custom;
        }

        /// <summary>
        /// Checks the bypass extra mode set to determine if mode was selected.
        /// </summary>
        /// <param name="mode">Bypass extra mode</param>
        internal void CheckBypassExtra(BypassExtraModes mode) {
            // Any nonzero mode counts as an extra mode selected. Zero means none.
            IsBypassExtraMode = (uint)mode > 0;
        }

        /// <summary>
        /// Presets batt type related data.
        /// </summary>
        internal void PresetBattTypeParameters() {
            // Custom battery types keep the user's values. Any other type overwrites the voltage
            // levels and cutout with that type's preset values.
            if (BattTypeID != BattTypes.Custom) {
                var setup = BattTypeID.PresetBattTypeParameters();
                BypassVoltLevel = setup.BypassVoltLevel;
                HiCellVolt = setup.HiCellVolt;
                LoCellVolt = setup.LoCellVolt;
                NomCellVolt = setup.NomCellVolt;
                BypassLoVoltCutout = setup.BypassLoVoltCutout;
            }
        }

        /// <summary>
        /// Presets cell monitor type related data.
        /// </summary>
        internal void PresetCellMonTypeParameters() {
            // The current values are passed in so the preset lookup can return them unchanged
            // where the type has no preset, as with a custom monitor.
            var temp = new CellGroupSetupSchema {
                CellMonTypeID = CellMonTypeID,
                BypassVoltLevel = BypassVoltLevel,
                BypassAmpLimit = BypassAmpLimit,
                BypassImpedance = BypassImpedance,
                BypassExtraAmpLimit = BypassExtraAmpLimit
            };

            var setup = CellMonTypeID.PresetCellMonTypeParameters(temp);

            // Impedance is kept for custom monitors. The amp limits below are always taken from
            // the lookup result, which for a custom type comes from the values passed in above.
            if (CellMonTypeID != CellMonTypes.Custom) {
                BypassImpedance = setup.BypassImpedance;
            }
            BypassAmpLimit = setup.BypassAmpLimit;
            BypassExtraAmpLimit = setup.BypassExtraAmpLimit;
        }
    }
}
