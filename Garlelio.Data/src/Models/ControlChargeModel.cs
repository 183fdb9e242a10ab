/*
 * Holds the charge-control configuration and live readings as change-notifying properties for
 * display and editing. MapSetup and MapStatus copy incoming schemas field by field into the
 * existing Setup and Status objects. MapActual turns cached readings into formatted strings and
 * highlight flags. MapSetupSchema builds a fresh setup schema from the edited values to send back.
 * IsEdit, the Monitor*Recover flags and the Edit* flags work together: edit mode unlocks a resume
 * threshold only when its recover monitor is on, and turning a monitor off collapses that
 * threshold onto its high value.
 */
using System.Collections.Generic;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// Every property raises change notifications through RaiseAndSetIfChanged, so a bound view
    /// updates whenever a value actually changes.
    /// </summary>
    public class ControlChargeModel : ReactiveObject
    {
        private ControlChargeSetupSchema _setup;
        /// <summary>
        /// MapSetup, MapSetupSchema and the Monitor*Recover setters all read or write Setup's
        /// members directly, so Setup must be assigned before any of them runs. Only the argument
        /// passed to MapSetup is checked for null.
        /// </summary>
        public ControlChargeSetupSchema Setup
        {
            get => _setup;
            set => this.RaiseAndSetIfChanged(ref _setup, value);
        }

        private ControlChargeStatusSchema _status;
        /// <summary>
        /// MapStatus writes into this existing instance instead of replacing it, so Status must be
        /// assigned before MapStatus is called.
        /// </summary>
        public ControlChargeStatusSchema Status
        {
            get => _status;
            set => this.RaiseAndSetIfChanged(ref _status, value);
        }

        /// <summary>
        /// Built once per instance from the ControlChargeModes enum, pairing each member with its
        /// text. SelectedControlMode holds one of those text values.
        /// </summary>
        private readonly Dictionary<ControlChargeModes, string> _controlModes = EnumHelper.EnumToDictionary<ControlChargeModes>();
        public Dictionary<ControlChargeModes, string> ControlModes => _controlModes;

        private string _selectedControlMode;
        /// <summary>
        /// Holds the description text of the mode, set in MapSetup. MapSetupSchema sends
        /// Setup.ControlMode, not this string, so changing only this text does not change the mode
        /// that is sent.
        /// </summary>
        public string SelectedControlMode
        {
            get => _selectedControlMode;
            set => this.RaiseAndSetIfChanged(ref _selectedControlMode, value);
        }

        private bool _monitorCellVoltRecover;
        /// <summary>
        /// On means the cell-voltage resume threshold differs from the high threshold. MapSetup
        /// derives it from CellVoltHi != CellVoltResume.
        /// </summary>
        public bool MonitorCellVoltRecover
        {
            get => _monitorCellVoltRecover;
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorCellVoltRecover, value);
                // Outside edit mode only the flag changes. In edit mode the matching resume field
                // is unlocked or locked, and Setup is adjusted.
                if (IsEdit)
                {
                    EditCellVoltResume = value;
                    // Turning the flag off sets the resume value equal to the high value, for
                    // example Hi 3.60 and Resume 3.40 both become 3.60. Equal values later read
                    // back as off in MapSetup. Turning it on keeps the current resume value, so
                    // after an off-then-on toggle the value stays at 3.60 until the user edits it.
                    Setup.CellVoltResume = value ? Setup.CellVoltResume : Setup.CellVoltHi;
                }
            }
        }

        private bool _monitorSupplyVoltRecover;
        public bool MonitorSupplyVoltRecover
        {
            get => _monitorSupplyVoltRecover;
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorSupplyVoltRecover, value);
                if (IsEdit)
                {
                    EditSupplyVoltRecover = value;
                    // Same collapse rule for supply voltage: off copies SupplyVoltHi into
                    // SupplyVoltResume, on leaves SupplyVoltResume as it is.
                    Setup.SupplyVoltResume = value ? Setup.SupplyVoltResume : Setup.SupplyVoltHi;
                }
            }
        }

        private bool _monitorShuntVoltRecover;
        public bool MonitorShuntVoltRecover
        {
            get => _monitorShuntVoltRecover;
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorShuntVoltRecover, value);
                if (IsEdit)
                {
                    EditShuntVoltRecover = value;
                    // Same collapse rule for shunt voltage: off copies ShuntVoltHi into
                    // ShuntVoltResume.
                    Setup.ShuntVoltResume = value ? Setup.ShuntVoltResume : Setup.ShuntVoltHi;
                }
            }
        }

        private bool _monitorSoCRecover;
        public bool MonitorSoCRecover
        {
            get => _monitorSoCRecover;
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorSoCRecover, value);
                if (IsEdit)
                {
                    EditSoCRecover = value;
                    // Same collapse rule for state of charge: off copies ShuntSocHi into
                    // ShuntSocResume.
                    Setup.ShuntSocResume = value ? Setup.ShuntSocResume : Setup.ShuntSocHi;
                }
            }
        }
        /// <summary>
        /// MapSetupSchema uses this flag, not Setup.AllowLimPowerStage, as the outgoing
        /// AllowLimPowerStage value. It is loaded from the incoming setup in MapSetup, and in edit
        /// mode it also unlocks EditLimpPower.
        /// </summary>
        public bool MonitorAllowLimPowerStage
        {
            get => _monitorAllowLimPowerStage;
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorAllowLimPowerStage, value);
                if (IsEdit)
                    EditLimpPower = value;
            }
        }

        private bool _monitorAllowLimPowerStage;

        private bool _isEdit;
        /// <summary>
        /// Toggling edit mode recomputes every Edit* flag through SetRecoverEdit, so leaving edit
        /// mode locks every field it controls.
        /// </summary>
        public bool IsEdit
        {
            get => _isEdit;
            set
            {
                this.RaiseAndSetIfChanged(ref _isEdit, value);
                // Runs even when the value did not change, so setting IsEdit again re-syncs the
                // Edit* flags with the current monitor flags.
                SetRecoverEdit(value);
            }
        }

        private bool _editCellVoltResume;
        /// <summary>
        /// The Edit* flags tell the view whether a field is editable. SetRecoverEdit sets each one
        /// to IsEdit AND its monitor flag. A monitor setter copies its own value in directly, and
        /// only while IsEdit is true.
        /// </summary>
        public bool EditCellVoltResume
        {
            get => _editCellVoltResume;
            set => this.RaiseAndSetIfChanged(ref _editCellVoltResume, value);
        }

        private bool _editSupplyVoltRecover;
        public bool EditSupplyVoltRecover
        {
            get => _editSupplyVoltRecover;
            set => this.RaiseAndSetIfChanged(ref _editSupplyVoltRecover, value);
        }

        private bool _editShuntVoltRecover;
        public bool EditShuntVoltRecover
        {
            get => _editShuntVoltRecover;
            set => this.RaiseAndSetIfChanged(ref _editShuntVoltRecover, value);
        }

        private bool _editSoCRecover;
        public bool EditSoCRecover
        {
            get => _editSoCRecover;
            set => this.RaiseAndSetIfChanged(ref _editSoCRecover, value);
        }

        private bool _editLimpPower;
        public bool EditLimpPower
        {
            get => _editLimpPower;
            set => this.RaiseAndSetIfChanged(ref _editLimpPower, value);
        }

        private uint _stopTimerIntervalValue;
        /// <summary>
        /// The stop and start values hold seconds for editing. MapSetup divides the incoming
        /// millisecond intervals by 1000, and MapSetupSchema multiplies them back.
        /// </summary>
        public uint StopTimerIntervalValue
        {
            get => _stopTimerIntervalValue;
            set => this.RaiseAndSetIfChanged(ref _stopTimerIntervalValue, value);
        }

        private uint _startTimerIntervalValue;
        public uint StartTimerIntervalValue
        {
            get => _startTimerIntervalValue;
            set => this.RaiseAndSetIfChanged(ref _startTimerIntervalValue, value);
        }

        #region [ readonly ]


        private string _ambient;
        /// <summary>
        /// The members below are display values refreshed by MapActual. The strings are
        /// preformatted with fixed decimals, and the Highlight* flags mark active conditions whose
        /// monitoring is enabled.
        /// </summary>
        public string Ambient
        {
            get => _ambient;
            set => this.RaiseAndSetIfChanged(ref _ambient, value);
        }

        private string _bypassSession;
        public string BypassSession
        {
            get => _bypassSession;
            set => this.RaiseAndSetIfChanged(ref _bypassSession, value);
        }

        private string _bypassMin;
        public string BypassMin
        {
            get => _bypassMin;
            set => this.RaiseAndSetIfChanged(ref _bypassMin, value);
        }

        private string _bypassMax;
        public string BypassMax
        {
            get => _bypassMax;
            set => this.RaiseAndSetIfChanged(ref _bypassMax, value);
        }

        private string _maxVolt;
        public string MaxVolt
        {
            get => _maxVolt;
            set => this.RaiseAndSetIfChanged(ref _maxVolt, value);
        }

        private string _minCellTemp;
        public string MinCellTemp
        {
            get => _minCellTemp;
            set => this.RaiseAndSetIfChanged(ref _minCellTemp, value);
        }

        private string _maxCellTemp;
        public string MaxCellTemp
        {
            get => _maxCellTemp;
            set => this.RaiseAndSetIfChanged(ref _maxCellTemp, value);
        }

        private string _supplyVolt;
        public string SupplyVolt
        {
            get => _supplyVolt;
            set => this.RaiseAndSetIfChanged(ref _supplyVolt, value);
        }

        private string _shuntSoC;
        public string ShuntSoC
        {
            get => _shuntSoC;
            set => this.RaiseAndSetIfChanged(ref _shuntSoC, value);
        }

        private string _shuntVolt;
        public string ShuntVolt
        {
            get => _shuntVolt;
            set => this.RaiseAndSetIfChanged(ref _shuntVolt, value);
        }

        private string _isOnStateText;
        public string IsOnStateText
        {
            get => _isOnStateText;
            set => this.RaiseAndSetIfChanged(ref _isOnStateText, value);
        }

        private bool _highlightSessionBypass;
        /// <summary>
        /// Each highlight is true only when the cached status reports the condition and the cached
        /// setup enables the check for it.
        /// </summary>
        public bool HighlightSessionBypass
        {
            get => _highlightSessionBypass;
            set => this.RaiseAndSetIfChanged(ref _highlightSessionBypass, value);
        }

        private bool _highlightCellVoltHi;
        public bool HighlightCellVoltHi
        {
            get => _highlightCellVoltHi;
            set => this.RaiseAndSetIfChanged(ref _highlightCellVoltHi, value);
        }

        private bool _highlightCellVoltRecover;
        public bool HighlightCellVoltRecover
        {
            get => _highlightCellVoltRecover;
            set => this.RaiseAndSetIfChanged(ref _highlightCellVoltRecover, value);
        }

        private bool _highlightCellVoltLowPower;
        public bool HighlightCellVoltLowPower
        {
            get => _highlightCellVoltLowPower;
            set => this.RaiseAndSetIfChanged(ref _highlightCellVoltLowPower, value);
        }

        private bool _highlightCellTempLo;
        public bool HighlightCellTempLo
        {
            get => _highlightCellTempLo;
            set => this.RaiseAndSetIfChanged(ref _highlightCellTempLo, value);
        }

        private bool _highlightCellTempHi;
        public bool HighlightCellTempHi
        {
            get => _highlightCellTempHi;
            set => this.RaiseAndSetIfChanged(ref _highlightCellTempHi, value);
        }

        private bool _highlightAmbientTempLo;
        public bool HighlightAmbientTempLo
        {
            get => _highlightAmbientTempLo;
            set => this.RaiseAndSetIfChanged(ref _highlightAmbientTempLo, value);
        }

        private bool _highlightAmbientTempHi;
        public bool HighlightAmbientTempHi
        {
            get => _highlightAmbientTempHi;
            set => this.RaiseAndSetIfChanged(ref _highlightAmbientTempHi, value);
        }

        private bool _highlightShuntVoltHi;
        public bool HighlightShuntVoltHi
        {
            get => _highlightShuntVoltHi;
            set => this.RaiseAndSetIfChanged(ref _highlightShuntVoltHi, value);
        }

        private bool _highlightShuntVoltRecover;
        public bool HighlightShuntVoltRecover
        {
            get => _highlightShuntVoltRecover;
            set => this.RaiseAndSetIfChanged(ref _highlightShuntVoltRecover, value);
        }

        private bool _highlightShuntVoltLowPower;
        public bool HighlightShuntVoltLowPower
        {
            get => _highlightShuntVoltLowPower;
            set => this.RaiseAndSetIfChanged(ref _highlightShuntVoltLowPower, value);
        }

        private bool _highlightShuntSocHi;
        public bool HighlightShuntSocHi
        {
            get => _highlightShuntSocHi;
            set => this.RaiseAndSetIfChanged(ref _highlightShuntSocHi, value);
        }

        private bool _highlightShuntSocRecover;
        public bool HighlightShuntSocRecover
        {
            get => _highlightShuntSocRecover;
            set => this.RaiseAndSetIfChanged(ref _highlightShuntSocRecover, value);
        }

        private bool _highlightSupplyVoltHi;
        public bool HighlightSupplyVoltHi
        {
            get => _highlightSupplyVoltHi;
            set => this.RaiseAndSetIfChanged(ref _highlightSupplyVoltHi, value);
        }

        private bool _highlightSupplyVoltRecover;
        public bool HighlightSupplyVoltRecover
        {
            get => _highlightSupplyVoltRecover;
            set => this.RaiseAndSetIfChanged(ref _highlightSupplyVoltRecover, value);
        }

        #endregion [ readonly ]

        #region [ helper ]

        /// <summary>
        /// Each Edit* flag is true only when edit is true and its monitor flag is on. For example,
        /// edit=true with MonitorSoCRecover=false leaves EditSoCRecover false.
        /// </summary>
        public void SetRecoverEdit(bool edit)
        {
            EditCellVoltResume = edit && MonitorCellVoltRecover;
            EditSupplyVoltRecover = edit && MonitorSupplyVoltRecover;
            EditShuntVoltRecover = edit && MonitorShuntVoltRecover;
            EditSoCRecover = edit && MonitorSoCRecover;
            EditLimpPower = edit && MonitorAllowLimPowerStage;
        }

        /// <summary>
        /// Reads only the cache passed in, not this model's Setup or Status. The number-to-string
        /// calls use the current culture's number format.
        /// </summary>
        public void MapActual(IDataCache data)
        {
            // The F0, F1 and F2 formats round to 0, 1 or 2 decimals. For example, 3.456 with F2
            // gives "3.46", and 24.6 with F0 gives "25".
            Ambient = data.SystemStatus.AmbientTemp.ToString("F0");
            BypassSession = data.LiveCellStats.MinBypassSession.ToString("F1");
            BypassMin = data.LiveCellStats.MinBypassAmp.ToString("F2");
            BypassMax = data.LiveCellStats.MaxBypassAmp.ToString("F2");
            MaxVolt = data.LiveCellStats.MaxCellVolt.ToString("F2");
            MinCellTemp = data.LiveCellStats.MinCellTemp.ToString("F0");
            MaxCellTemp = data.LiveCellStats.MaxCellTemp.ToString("F0");
            SupplyVolt = data.SystemStatus.SupplyVolt.ToString("F1");
            ShuntSoC = data.ShuntStatus.SoC.ToString("F1");
            // The shunt voltage text comes from a separate helper that takes the whole cache,
            // unlike the direct formatting above.
            ShuntVolt = DataViewCalc.GetShuntVolt_text(data);

            // Status and setup come from the cache, so highlights match the last cached state even
            // if the user is editing Setup in this model.
            var st = data.ControlChargeStatus;
            var su = data.ControlChargeSetup;
            
            HighlightSessionBypass = st.hasBypassSessionLo && su.AllowBypassSession;
            HighlightCellVoltHi = st.hasCellVoltHi && su.MonitorCellVoltHi;
            // A recover highlight also requires the high and resume thresholds to differ. This is
            // the same test MapSetup uses to turn MonitorCellVoltRecover on, so a collapsed
            // threshold never highlights recovery.
            HighlightCellVoltRecover = st.hasCellVoltPause && su.CellVoltHi != su.CellVoltResume && su.MonitorCellVoltHi;
            // Limited-power highlights need both the lim-power stage to be allowed and
            // high-voltage monitoring to be on.
            HighlightCellVoltLowPower = st.hasCellVoltLimPower && su.AllowLimPowerStage && su.MonitorCellVoltHi;
            HighlightCellTempLo = st.hasCellTempLo && su.MonitorCellTempLo;
            HighlightCellTempHi = st.hasCellTempHi && su.MonitorCellTempHi;
            HighlightAmbientTempLo = st.hasAmbientTempLo && su.MonitorAmbientLo;
            HighlightAmbientTempHi = st.hasAmbientTempHi && su.MonitorAmbientHi;
            HighlightShuntVoltHi = st.hasShuntVoltHi && su.MonitorShuntVoltHi;
            // The shunt-voltage recover highlight follows the same rule: active pause, distinct
            // thresholds, and high-voltage monitoring enabled.
            HighlightShuntVoltRecover = st.hasShuntVoltPause && su.ShuntVoltHi != su.ShuntVoltResume && su.MonitorShuntVoltHi;
            HighlightShuntVoltLowPower = st.hasShuntVoltLimPower && su.AllowLimPowerStage && su.MonitorShuntVoltHi;
            HighlightShuntSocHi = st.hasShuntSocHi && su.MonitorShuntSocHi;
            HighlightShuntSocRecover = st.hasShuntSocPause && su.ShuntSocHi != su.ShuntSocResume && su.MonitorShuntSocHi;
            HighlightSupplyVoltHi = st.hasSupplyVoltHi && su.MonitorSupplyHi;
            HighlightSupplyVoltRecover = st.hasSupplyVoltPause && su.SupplyVoltHi != su.SupplyVoltResume && su.MonitorSupplyHi;
        }

        /// <summary>
        /// Copies values into the existing Setup rather than replacing it, then derives the editing
        /// helpers: timer seconds, mode text and the Monitor*Recover flags.
        /// </summary>
        public void MapSetup(ControlChargeSetupSchema setup)
        {
            // A null setup leaves the model as it was.
            if (setup is null)
                return;

            Setup.CollectRxTime = setup.CollectRxTime;
            Setup.AllowBypassComplete = setup.AllowBypassComplete;
            Setup.AllowBypassLimPower = setup.AllowBypassLimPower;
            Setup.AllowLimPowerStage = setup.AllowLimPowerStage;
            // Loads the lim-power toggle at the same time as Setup's copy, so MapSetupSchema sends
            // back what was received unless the user changes the toggle.
            MonitorAllowLimPowerStage = setup.AllowLimPowerStage;
            Setup.AllowBypassSession = setup.AllowBypassSession;
            Setup.PauseWhenCriticalOff = setup.PauseWhenCriticalOff;
            Setup.IgnoreBypassRelief = setup.IgnoreBypassRelief;
            Setup.AmbientTempHi = setup.AmbientTempHi;
            Setup.AmbientTempLo = setup.AmbientTempLo;
            Setup.CellTempHi = setup.CellTempHi;
            Setup.CellTempLo = setup.CellTempLo;
            Setup.CellVoltHi = setup.CellVoltHi;
            Setup.CellVoltLimPower = setup.CellVoltLimPower;
            Setup.CellVoltResume = setup.CellVoltResume;
            Setup.ControlMode = setup.ControlMode;
            Setup.FinalBypassAmp = setup.FinalBypassAmp;
            Setup.InitalBypassAmp = setup.InitalBypassAmp;
            Setup.BypassSessionLo = setup.BypassSessionLo;
            Setup.MonitorAmbientHi = setup.MonitorAmbientHi;
            Setup.MonitorAmbientLo = setup.MonitorAmbientLo;
            Setup.MonitorCellTempHi = setup.MonitorCellTempHi;
            Setup.MonitorCellTempLo = setup.MonitorCellTempLo;
            Setup.MonitorCellVoltHi = setup.MonitorCellVoltHi;
            Setup.MonitorShuntSocHi = setup.MonitorShuntSocHi;
            Setup.MonitorShuntVoltHi = setup.MonitorShuntVoltHi;
            Setup.MonitorSupplyHi = setup.MonitorSupplyHi;
            Setup.ShuntSocHi = setup.ShuntSocHi;
            Setup.ShuntSocResume = setup.ShuntSocResume;
            Setup.ShuntVoltHi = setup.ShuntVoltHi;
            Setup.ShuntVoltLimPower = setup.ShuntVoltLimPower;
            Setup.ShuntVoltResume = setup.ShuntVoltResume;
            Setup.StartTimerInterval = setup.StartTimerInterval;
            // Integer division truncates. For example, 30000 ms gives 30 s, but 1500 ms gives 1 s,
            // which MapSetupSchema then sends back as 1000 ms.
            StartTimerIntervalValue = setup.StartTimerInterval / 1000;
            Setup.StopTimerInterval = setup.StopTimerInterval;
            StopTimerIntervalValue = setup.StopTimerInterval / 1000;
            Setup.SupplyVoltHi = setup.SupplyVoltHi;
            Setup.SupplyVoltResume = setup.SupplyVoltResume;
            Setup.SetupVers = setup.SetupVers;
            Setup.RemoteAmpOffUseNonZero = setup.RemoteAmpOffUseNonZero;
            // Converts the enum value to its description text so the selection matches an entry in
            // ControlModes.
            SelectedControlMode = EnumHelper.GetDescription(setup.ControlMode);
            // These run after the thresholds are copied. Even in edit mode their setters change
            // nothing in Setup, because a false flag means resume already equals high, and a true
            // flag keeps the resume value.
            MonitorCellVoltRecover = setup.CellVoltHi != setup.CellVoltResume;
            MonitorSupplyVoltRecover = setup.SupplyVoltHi != setup.SupplyVoltResume;
            MonitorShuntVoltRecover = setup.ShuntVoltHi != setup.ShuntVoltResume;
            MonitorSoCRecover = setup.ShuntSocHi != setup.ShuntSocResume;
            Setup.AllowBypassCellVolt = setup.AllowBypassCellVolt;
            Setup.InitalBypassVolt = setup.InitalBypassVolt;
            Setup.CompleteResumeCellVolt = setup.CompleteResumeCellVolt;
            Setup.CompleteResumeShuntSoc = setup.CompleteResumeShuntSoc;
            Setup.CompleteResumeMinInterval = setup.CompleteResumeMinInterval;
        }

        /// <summary>
        /// Copies state into the existing Status, with the state text computed from the incoming
        /// status. A null status leaves Status as it was.
        /// </summary>
        public void MapStatus(ControlChargeStatusSchema status)
        {
            // A null status is ignored, so the previous state stays displayed.
            if (status is null)
                return;

            Status.IsOnState = status.IsOnState;
            // The text is computed from the incoming status object, not from the Status copy being
            // filled.
            IsOnStateText = DataViewCalc.GetPlcCharge_StateText(status);
            Status.IsLimPower = status.IsLimPower;
            Status.IsTransition = status.IsTransition;
            Status.PowerRateState = status.PowerRateState;
            Status.PowerRateCalc = status.PowerRateCalc;
            Status.AltPowerRateState = status.AltPowerRateState;

            // Most condition flags are stored negated. For example, an incoming hasCellVoltHi of
            // true becomes false in Status.
            Status.hasCellVoltHi = !status.hasCellVoltHi;
            Status.hasCellVoltPause = !status.hasCellVoltPause;
            Status.hasCellVoltLimPower = !status.hasCellVoltLimPower;
            Status.hasCellTempLo = !status.hasCellTempLo;
            Status.hasCellTempHi = !status.hasCellTempHi;
            Status.hasAmbientTempLo = !status.hasAmbientTempLo;
            Status.hasAmbientTempHi = !status.hasAmbientTempHi;
            Status.hasSupplyVoltHi = !status.hasSupplyVoltHi;
            Status.hasSupplyVoltPause = !status.hasSupplyVoltPause;
            Status.hasShuntVoltHi = !status.hasShuntVoltHi;
            Status.hasShuntVoltPause = !status.hasShuntVoltPause;
            Status.hasShuntVoltLimPower = !status.hasShuntVoltLimPower;
            Status.hasShuntSocHi = !status.hasShuntSocHi;
            Status.hasShuntSocPause = !status.hasShuntSocPause;
            Status.hasCellsAboveInitalBypass = !status.hasCellsAboveInitalBypass;
            Status.hasCellsAboveFinalBypass = !status.hasCellsAboveFinalBypass; 
            Status.hasCellsInBypass = !status.hasCellsInBypass;
            // These three bypass flags are copied without negation, unlike the flags above and
            // hasFluidFlowActive below.
            Status.hasBypassComplete = status.hasBypassComplete;
            Status.hasBypassSessionLo = status.hasBypassSessionLo;
            Status.hasBypassTempRelief = status.hasBypassTempRelief;
            Status.hasFluidFlowActive = !status.hasFluidFlowActive;
        }

        /// <summary>
        /// Builds a new schema from the edited values. Most fields come from Setup, while the
        /// lim-power toggle and the two timers come from this model's own editing properties.
        /// </summary>
        public ControlChargeSetupSchema MapSetupSchema()
        {
            // The timers convert seconds back to milliseconds with unsigned arithmetic, so 30
            // becomes 30000. Under default unchecked arithmetic, values above 4294967 seconds wrap
            // around.
            return new ControlChargeSetupSchema() 
            { 
                AllowBypassComplete = Setup.AllowBypassComplete,
                AllowBypassLimPower = Setup.AllowBypassLimPower,
                AllowLimPowerStage = MonitorAllowLimPowerStage,
                AllowBypassSession = Setup.AllowBypassSession,
                PauseWhenCriticalOff = Setup.PauseWhenCriticalOff,
                IgnoreBypassRelief = Setup.IgnoreBypassRelief,
                AmbientTempHi = Setup.AmbientTempHi,
                AmbientTempLo = Setup.AmbientTempLo,
                CellTempHi = Setup.CellTempHi,
                CellTempLo = Setup.CellTempLo,
                CellVoltHi = Setup.CellVoltHi,
                CellVoltLimPower = Setup.CellVoltLimPower,
                CellVoltResume = Setup.CellVoltResume,
                ControlMode = Setup.ControlMode,
                FinalBypassAmp = Setup.FinalBypassAmp,
                InitalBypassAmp = Setup.InitalBypassAmp,
                BypassSessionLo = Setup.BypassSessionLo,
                MonitorAmbientHi = Setup.MonitorAmbientHi,
                MonitorAmbientLo = Setup.MonitorAmbientLo,
                MonitorCellTempHi = Setup.MonitorCellTempHi,
                MonitorCellTempLo = Setup.MonitorCellTempLo,
                MonitorCellVoltHi = Setup.MonitorCellVoltHi,
                MonitorShuntSocHi = Setup.MonitorShuntSocHi,
                MonitorShuntVoltHi = Setup.MonitorShuntVoltHi,
                MonitorSupplyHi = Setup.MonitorSupplyHi,
                ShuntSocHi = Setup.ShuntSocHi,
                ShuntSocResume = Setup.ShuntSocResume,
                ShuntVoltHi = Setup.ShuntVoltHi,
                ShuntVoltLimPower = Setup.ShuntVoltLimPower,
                ShuntVoltResume = Setup.ShuntVoltResume,
                StartTimerInterval = StartTimerIntervalValue * 1000,
                StopTimerInterval = StopTimerIntervalValue * 1000,
                SupplyVoltHi = Setup.SupplyVoltHi,
                SupplyVoltResume = Setup.SupplyVoltResume,
                SetupVers = Setup.SetupVers,
                RemoteAmpOffUseNonZero = Setup.RemoteAmpOffUseNonZero,
                AllowBypassCellVolt = Setup.AllowBypassCellVolt,
                InitalBypassVolt = Setup.InitalBypassVolt,
                CompleteResumeCellVolt = Setup.CompleteResumeCellVolt,
                CompleteResumeShuntSoc = Setup.CompleteResumeShuntSoc,
                CompleteResumeMinInterval = Setup.CompleteResumeMinInterval
            };
        }

        #endregion [ helper ]
    }
}
