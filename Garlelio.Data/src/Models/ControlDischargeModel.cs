/*
 * Holds the state for viewing and editing controlled-discharge settings. Map reads setup, status
 * and live readings from an IDataCache and copies the two schemas field by field into the Setup
 * and Status objects this model already holds. It then formats the readings as text and derives
 * highlight flags, while MapSetupSchema returns the edited setup with timer intervals converted
 * back to schema units. Each "Recover" option has no stored flag of its own: it is inferred from a
 * resume threshold differing from its low threshold, and turning it off during editing collapses
 * the resume value onto the low one. IsEdit and the Monitor*Recover flags together drive the Edit*
 * flags, and every property raises change notifications through ReactiveUI.
 */
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;
using System.Collections.Generic;

using static Garlelio.Core.ToolkitBase.Data.Types.EnumHelper;

namespace Garlelio.Data.Models
{
    public class ControlDischargeModel : ReactiveObject
    {
        /// <summary>
        /// Must be assigned before Map or MapSetup runs, because MapSetup writes into this object's
        /// members instead of replacing it.
        /// </summary>
        private ControlDischargeSetupSchema _setup;
        /// <summary>
        /// Must be assigned before Map for the same reason: MapStatus copies into this object
        /// member by member.
        /// </summary>
        private ControlDischargeStatusSchema _status;
        private string _isOnStateText;
        private string _loCellVolt;
        private string _minCellTemp;
        private string _maxCellTemp;
        private string _ambientTemp;
        private string _supplyVolt;
        private string _shuntVolt;
        private string _shuntSoc;
        private bool _highlightCellVoltLo;
        private bool _highlightCellVoltRecover;
        private bool _highlightCellVoltLowPower;
        private bool _highlightCellTempLo;
        private bool _highlightCellTempHi;
        private bool _highlightAmbientTempLo;
        private bool _highlightAmbientTempHi;
        private bool _highlightShuntVoltLo;
        private bool _highlightShuntVoltRecover;
        private bool _highlightShuntVoltLowPower;
        private bool _highlightShuntSocLo;
        private bool _highlightShuntSocRecover;
        private bool _highlightSupplyVoltLo;
        private bool _highlightSupplyVoltRecover;
        /// <summary>
        /// Timer values in the units shown for editing; the schema holds them multiplied by 1000,
        /// and MapSetup and MapSetupSchema convert between the two.
        /// </summary>
        private uint _stopTimerIntervalValue;
        private uint _startTimerIntervalValue;
        /// <summary>
        /// The Monitor*Recover flags are derived in Map as "low threshold differs from resume
        /// threshold", not read from the setup.
        /// </summary>
        private bool _monitorCellVoltRecover;
        private bool _monitorShuntVoltRecover;
        private bool _monitorShuntSocRecover;
        private bool _monitorSupplyVoltRecover;
        private bool _monitorAllowLimPowerStage;
        private bool _isEdit;
        private bool _editCellVoltRecover;
        private bool _editShuntVoltRecover;
        private bool _editShuntSocRecover;
        private bool _editSupplyVoltRecover;
        private bool _editLimpPower;
        /// <summary>
        /// Built once per instance from the ControlDischgModes enum and exposed read-only through
        /// ControlModes.
        /// </summary>
        private Dictionary<ControlDischgModes, string> _controlModes = Garlelio.Core.ToolkitBase.Data.Types.EnumHelper.EnumToDictionary<ControlDischgModes>();
        /// <summary>
        /// Holds the selected mode as text, set in Map from the description of Setup.ControlMode
        /// rather than as the enum value.
        /// </summary>
        private string _selectedControlMode;

        public ControlDischargeSetupSchema Setup
        {
            get { return _setup; }
            set { this.RaiseAndSetIfChanged(ref _setup, value); }
        }

        public ControlDischargeStatusSchema Status
        {
            get { return _status; }
            set { this.RaiseAndSetIfChanged(ref _status, value); }
        }

        public string IsOnStateText
        {
            get { return _isOnStateText; }
            set { this.RaiseAndSetIfChanged(ref _isOnStateText, value); }
        }

        public string LoCellVolt
        {
            get { return _loCellVolt; }
            set { this.RaiseAndSetIfChanged(ref _loCellVolt, value); }
        }

        public string MinCellTemp
        {
            get { return _minCellTemp; }
            set { this.RaiseAndSetIfChanged(ref _minCellTemp, value); }
        }

        public string MaxCellTemp
        {
            get { return _maxCellTemp; }
            set { this.RaiseAndSetIfChanged(ref _maxCellTemp, value); }
        }

        public string AmbientTemp
        {
            get { return _ambientTemp; }
            set { this.RaiseAndSetIfChanged(ref _ambientTemp, value); }
        }

        public string SupplyVolt
        {
            get { return _supplyVolt; }
            set { this.RaiseAndSetIfChanged(ref _supplyVolt, value); }
        }

        public string ShuntVolt
        {
            get { return _shuntVolt; }
            set { this.RaiseAndSetIfChanged(ref _shuntVolt, value); }
        }

        public string ShuntSoc
        {
            get { return _shuntSoc; }
            set { this.RaiseAndSetIfChanged(ref _shuntSoc, value); }
        }

        public bool HighlightCellVoltLo
        {
            get { return _highlightCellVoltLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightCellVoltLo, value); }
        }

        public bool HighlightCellVoltRecover
        {
            get { return _highlightCellVoltRecover; }
            set { this.RaiseAndSetIfChanged(ref _highlightCellVoltRecover, value); }
        }

        public bool HighlightCellVoltLowPower
        {
            get { return _highlightCellVoltLowPower; }
            set { this.RaiseAndSetIfChanged(ref _highlightCellVoltLowPower, value); }
        }

        public bool HighlightCellTempLo
        {
            get { return _highlightCellTempLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightCellTempLo, value); }
        }

        public bool HighlightCellTempHi
        {
            get { return _highlightCellTempHi; }
            set { this.RaiseAndSetIfChanged(ref _highlightCellTempHi, value); }
        }

        public bool HighlightAmbientTempLo
        {
            get { return _highlightAmbientTempLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightAmbientTempLo, value); }
        }

        public bool HighlightAmbientTempHi
        {
            get { return _highlightAmbientTempHi; }
            set { this.RaiseAndSetIfChanged(ref _highlightAmbientTempHi, value); }
        }

        public bool HighlightShuntVoltLo
        {
            get { return _highlightShuntVoltLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightShuntVoltLo, value); }
        }

        public bool HighlightShuntVoltRecover
        {
            get { return _highlightShuntVoltRecover; }
            set { this.RaiseAndSetIfChanged(ref _highlightShuntVoltRecover, value); }
        }

        public bool HighlightShuntVoltLowPower
        {
            get { return _highlightShuntVoltLowPower; }
            set { this.RaiseAndSetIfChanged(ref _highlightShuntVoltLowPower, value); }
        }

        public bool HighlightShuntSocLo
        {
            get { return _highlightShuntSocLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightShuntSocLo, value); }
        }

        public bool HighlightShuntSocRecover
        {
            get { return _highlightShuntSocRecover; }
            set { this.RaiseAndSetIfChanged(ref _highlightShuntSocRecover, value); }
        }

        public bool HighlightSupplyVoltLo
        {
            get { return _highlightSupplyVoltLo; }
            set { this.RaiseAndSetIfChanged(ref _highlightSupplyVoltLo, value); }
        }

        public bool HighlightSupplyVoltRecover
        {
            get { return _highlightSupplyVoltRecover; }
            set { this.RaiseAndSetIfChanged(ref _highlightSupplyVoltRecover, value); }
        }

        public uint StopTimerIntervalValue
        {
            get { return _stopTimerIntervalValue; }
            set { this.RaiseAndSetIfChanged(ref _stopTimerIntervalValue, value); }
        }

        public uint StartTimerIntervalValue
        {
            get { return _startTimerIntervalValue; }
            set { this.RaiseAndSetIfChanged(ref _startTimerIntervalValue, value); }
        }

        /// <summary>
        /// RaiseAndSetIfChanged only guards the notification, so the edit block below runs on every
        /// assignment, even when the value is unchanged. In edit mode, clearing the flag sets
        /// CellVoltResume equal to CellVoltLo, which is how "no recover" is stored. Example: Lo 3.0
        /// and Resume 3.2 give true in Map; setting false while editing makes Resume 3.0, so the
        /// next Map derives false again. Setting true keeps the current resume value.
        /// </summary>
        public bool MonitorCellVoltRecover
        {
            get { return _monitorCellVoltRecover; }
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorCellVoltRecover, value);
                if(IsEdit)
                {
                    EditCellVoltRecover = value;
                    Setup.CellVoltResume = value ? Setup.CellVoltResume : Setup.CellVoltLo;
                }
            }
        }

        /// <summary>
        /// Same pattern as MonitorCellVoltRecover: outside edit mode only the flag changes, and in
        /// edit mode clearing it makes ShuntVoltResume equal to ShuntVoltLo.
        /// </summary>
        public bool MonitorShuntVoltRecover
        {
            get { return _monitorShuntVoltRecover; }
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorShuntVoltRecover, value);
                if (IsEdit)
                {
                    EditShuntVoltRecover = value;
                    Setup.ShuntVoltResume = value ? Setup.ShuntVoltResume : Setup.ShuntVoltLo;
                }
            }
        }

        /// <summary>
        /// Same pattern for state of charge: in edit mode, clearing the flag copies ShuntSocLo into
        /// ShuntSocResume, so the "no recover" state survives a later Map.
        /// </summary>
        public bool MonitorShuntSocRecover
        {
            get { return _monitorShuntSocRecover; }
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorShuntSocRecover, value);
                if (IsEdit)
                {
                    EditShuntSocRecover = value;
                    Setup.ShuntSocResume = value ? Setup.ShuntSocResume : Setup.ShuntSocLo;
                }
            }
        }

        /// <summary>
        /// Same pattern for supply voltage: in edit mode, clearing the flag sets SupplyVoltResume
        /// to SupplyVoltLo.
        /// </summary>
        public bool MonitorSupplyVoltRecover
        {
            get { return _monitorSupplyVoltRecover; }
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorSupplyVoltRecover, value);
                if (IsEdit)
                {
                    EditSupplyVoltRecover = value;
                    Setup.SupplyVoltResume = value ? Setup.SupplyVoltResume : Setup.SupplyVoltLo;
                }

            }
        }

        /// <summary>
        /// Mirrors Setup.AllowLimPowerStage; MapSetup assigns it. In edit mode it also drives
        /// EditLimpPower directly, so the limited-power field can be edited only while the stage is
        /// allowed.
        /// </summary>
        public bool MonitorAllowLimPowerStage
        {
            get { return _monitorAllowLimPowerStage; }
            set
            {
                this.RaiseAndSetIfChanged(ref _monitorAllowLimPowerStage, value);
                if (IsEdit)
                {
                    EditLimpPower = value;
                }
            }
        }


        /// <summary>
        /// Entering or leaving edit mode recomputes every Edit* flag through SetRecoverEdit. That
        /// happens after the notification, so subscribers to IsEdit may briefly see the old Edit*
        /// values.
        /// </summary>
        public bool IsEdit
        {
            get { return _isEdit; }
            set 
            { 
                this.RaiseAndSetIfChanged(ref _isEdit, value);
                SetRecoverEdit(value);
            }
        }


        /// <summary>
        /// The Edit* flags are not set independently: SetRecoverEdit and the Monitor* setters are
        /// the only writers here, and each one is true only while editing with the matching monitor
        /// option on.
        /// </summary>
        public bool EditCellVoltRecover
        {
            get { return _editCellVoltRecover; }
            set { this.RaiseAndSetIfChanged(ref _editCellVoltRecover, value); }
        }

        public bool EditShuntVoltRecover
        {
            get { return _editShuntVoltRecover; }
            set { this.RaiseAndSetIfChanged(ref _editShuntVoltRecover, value); }
        }

        public bool EditShuntSocRecover
        {
            get { return _editShuntSocRecover; }
            set { this.RaiseAndSetIfChanged(ref _editShuntSocRecover, value); }
        }

        public bool EditSupplyVoltRecover
        {
            get { return _editSupplyVoltRecover; }
            set { this.RaiseAndSetIfChanged(ref _editSupplyVoltRecover, value); }
        }

        public bool EditLimpPower
        {
            get { return _editLimpPower; }
            set { this.RaiseAndSetIfChanged(ref _editLimpPower, value); }
        }

        public Dictionary<ControlDischgModes, string> ControlModes { get { return _controlModes; } }

        public string SelectedControlMode
        {
            get
            {
                return _selectedControlMode;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedControlMode, value);

            }
        }


        /// <summary>
        /// Each Edit flag is the AND of the edit state and its monitor flag. For example, with edit
        /// true, MonitorCellVoltRecover true and MonitorShuntSocRecover false, only
        /// EditCellVoltRecover ends up true; with edit false, all five are false whatever the
        /// monitor flags are.
        /// </summary>
        public void SetRecoverEdit(bool edit)
        {
            EditCellVoltRecover = edit && MonitorCellVoltRecover;
            EditSupplyVoltRecover = edit && MonitorSupplyVoltRecover;
            EditShuntVoltRecover = edit && MonitorShuntVoltRecover;
            EditShuntSocRecover = edit && MonitorShuntSocRecover;
            EditLimpPower = edit && MonitorAllowLimPowerStage;
        }


        /// <summary>
        /// Order matters: MapSetup has to fill Setup before the control mode and the recover flags
        /// are derived from it. Both data.ControlDischargeSetup and data.ControlDischargeStatus are
        /// read directly further down, so a null in either one gets past the guards in MapSetup and
        /// MapStatus but not those later lines.
        /// </summary>
        public void Map(IDataCache data)
        {
            MapSetup(data.ControlDischargeSetup);
            MapStatus(data.ControlDischargeStatus);
            SelectedControlMode = Setup.ControlMode.GetDescription();
            // The recover flags are inferred from the thresholds: equal low and resume values mean
            // the recover option is off. If IsEdit is true here, the setters also update the Edit
            // flags; when they clear a flag, the resume value already equals the low value, so
            // writing it back changes nothing.
            MonitorCellVoltRecover = Setup.CellVoltLo != Setup.CellVoltResume;
            MonitorSupplyVoltRecover = Setup.SupplyVoltLo != Setup.SupplyVoltResume;
            MonitorShuntVoltRecover = Setup.ShuntVoltLo != Setup.ShuntVoltResume;
            MonitorShuntSocRecover = Setup.ShuntSocLo != Setup.ShuntSocResume;

            IsOnStateText = DataViewCalc.GetPlcDischg_StateText(data.ControlDischargeStatus);
            // Fixed decimal places per reading: "F2" turns 3.256 into "3.26", "F0" rounds a
            // temperature such as 24.6 to "25", and "F1" keeps one decimal.
            LoCellVolt = data.LiveCellStats.MinCellVolt.ToString("F2");
            MinCellTemp = data.LiveCellStats.MinCellTemp.ToString("F0");
            MaxCellTemp = data.LiveCellStats.MaxCellTemp.ToString("F0");
            AmbientTemp = data.SystemStatus.AmbientTemp.ToString("F0");
            SupplyVolt = data.SystemStatus.SupplyVolt.ToString("F1");
            ShuntVolt = DataViewCalc.GetShuntVolt_text(data);
            ShuntSoc = data.ShuntStatus.SoC.ToString("F1");


            // The highlight flags below use the status and setup objects from the cache as passed
            // in, not the copies held in Status and Setup.
            ControlDischargeStatusSchema s = data.ControlDischargeStatus;
            ControlDischargeSetupSchema e = data.ControlDischargeSetup;

            // A "Lo" highlight needs both the active status flag and the matching monitor option
            // in the setup.
            HighlightCellVoltLo = s.hasCellVoltLo && e.MonitorCellVoltLo;
            // A recover highlight also needs low and resume thresholds that differ, the same test
            // that derives MonitorCellVoltRecover, so a pause flag with equal thresholds is not
            // shown.
            HighlightCellVoltRecover = s.hasCellVoltPause && e.CellVoltLo != e.CellVoltResume && e.MonitorCellVoltLo;
            // The limited-power highlight also needs AllowLimPowerStage, alongside the
            // cell-voltage monitor option.
            HighlightCellVoltLowPower = s.hasCellVoltLimPower && e.AllowLimPowerStage && e.MonitorCellVoltLo;

            // Temperature highlights have only the low/high pair: the status flag ANDed with the
            // monitor option for that bound.
            HighlightCellTempLo = s.hasCellTempLo && e.MonitorCellTempLo;
            HighlightCellTempHi = s.hasCellTempHi && e.MonitorCellTempHi;

            HighlightAmbientTempLo = s.hasAmbientTempLo && e.MonitorAmbientLo;
            HighlightAmbientTempHi = s.hasAmbientTempHi && e.MonitorAmbientHi;

            // Shunt-voltage highlights follow the cell-voltage rules: monitor option, plus
            // differing thresholds for recover, plus AllowLimPowerStage for limited power.
            HighlightShuntVoltLo = s.hasShuntVoltLo && e.MonitorShuntVoltLo;
            HighlightShuntVoltRecover = s.hasShuntVoltPause && e.ShuntVoltLo != e.ShuntVoltResume && e.MonitorShuntVoltLo;
            HighlightShuntVoltLowPower = s.hasShuntVoltLimPower && e.AllowLimPowerStage && e.MonitorShuntVoltLo;

            // State-of-charge highlights have no limited-power stage, only low and recover, with
            // the recover case again needing ShuntSocLo to differ from ShuntSocResume.
            HighlightShuntSocLo = s.hasShuntSocLo && e.MonitorShuntSocLo;
            HighlightShuntSocRecover = s.hasShuntSocPause && e.ShuntSocLo != e.ShuntSocResume && e.MonitorShuntSocLo;

            // Supply-voltage highlights use MonitorSupplyLo for both cases; recover also needs
            // SupplyVoltLo to differ from SupplyVoltResume.
            HighlightSupplyVoltLo = s.hasSupplyVoltLo && e.MonitorSupplyLo;
            HighlightSupplyVoltRecover = s.hasSupplyVoltPause && e.SupplyVoltLo != e.SupplyVoltResume && e.MonitorSupplyLo;


        }

        /// <summary>
        /// Returns without changes on a null setup, leaving Setup and the timer values as they
        /// were. Otherwise it copies every member into the existing Setup and updates the two
        /// derived properties as it goes.
        /// </summary>
        public void MapSetup(ControlDischargeSetupSchema setup)
        {
            if (setup == null)
                return;

            Setup.CollectRxTime = setup.CollectRxTime;
            Setup.AllowLimPowerStage = setup.AllowLimPowerStage;
            // Assigned through the property so that, in edit mode, EditLimpPower follows the
            // incoming setup.
            MonitorAllowLimPowerStage = setup.AllowLimPowerStage;
            Setup.PauseWhenCriticalOff = setup.PauseWhenCriticalOff;
            Setup.AmbientTempHi = setup.AmbientTempHi;
            Setup.AmbientTempLo = setup.AmbientTempLo;
            Setup.CellTempHi = setup.CellTempHi;
            Setup.CellTempLo = setup.CellTempLo;
            Setup.CellVoltLo = setup.CellVoltLo;
            Setup.CellVoltLimPower = setup.CellVoltLimPower;
            Setup.CellVoltResume = setup.CellVoltResume;
            Setup.ControlMode = setup.ControlMode;
            Setup.MonitorAmbientHi = setup.MonitorAmbientHi;
            Setup.MonitorAmbientLo = setup.MonitorAmbientLo;
            Setup.MonitorCellTempHi = setup.MonitorCellTempHi;
            Setup.MonitorCellTempLo = setup.MonitorCellTempLo;
            Setup.MonitorCellVoltLo = setup.MonitorCellVoltLo;
            Setup.MonitorShuntSocLo = setup.MonitorShuntSocLo;
            Setup.MonitorShuntVoltLo = setup.MonitorShuntVoltLo;
            Setup.MonitorSupplyLo = setup.MonitorSupplyLo;
            Setup.ShuntSocLo = setup.ShuntSocLo;
            Setup.ShuntSocResume = setup.ShuntSocResume;
            Setup.ShuntVoltLo = setup.ShuntVoltLo;
            Setup.ShuntVoltLimPower = setup.ShuntVoltLimPower;
            Setup.ShuntVoltResume = setup.ShuntVoltResume;
            Setup.StartTimerInterval = setup.StartTimerInterval;
            // Integer division by 1000: a StartTimerInterval of 2500 gives 2, and MapSetupSchema
            // later writes back 2000, so any remainder is lost in a round trip.
            StartTimerIntervalValue = setup.StartTimerInterval / 1000;
            Setup.StopTimerInterval = setup.StopTimerInterval;
            StopTimerIntervalValue = setup.StopTimerInterval / 1000;
            Setup.SupplyVoltLo = setup.SupplyVoltLo;
            Setup.SupplyVoltResume = setup.SupplyVoltResume;
            Setup.SetupVers = setup.SetupVers;
            Setup.RemoteAmpOffUseNonZero = setup.RemoteAmpOffUseNonZero;
        }

        /// <summary>
        /// Returns without changes on a null status. Apart from CollectRxTime and IsOnState, each
        /// has* flag is stored negated, so a true value in the incoming status becomes false in
        /// Status.
        /// </summary>
        private void MapStatus(ControlDischargeStatusSchema status)
        {
            if (status == null)
                return;

            Status.CollectRxTime = status.CollectRxTime;
            Status.IsOnState = status.IsOnState;
            Status.hasCellVoltLo = !status.hasCellVoltLo;
            Status.hasCellVoltPause = !status.hasCellVoltPause;
            Status.hasCellVoltLimPower = !status.hasCellVoltLimPower;
            Status.hasCellTempLo = !status.hasCellTempLo;
            Status.hasCellTempHi = !status.hasCellTempHi;
            Status.hasAmbientTempLo = !status.hasAmbientTempLo;
            Status.hasAmbientTempHi = !status.hasAmbientTempHi;
            Status.hasSupplyVoltLo = !status.hasSupplyVoltLo;
            Status.hasSupplyVoltPause = !status.hasSupplyVoltPause;
            Status.hasShuntVoltLo = !status.hasShuntVoltLo;
            Status.hasShuntVoltPause = !status.hasShuntVoltPause;
            Status.hasShuntVoltLimPower = !status.hasShuntVoltLimPower;
            Status.hasShuntSocLo = !status.hasShuntSocLo;
            Status.hasShuntSocPause = !status.hasShuntSocPause;
        }

        /// <summary>
        /// Converts the edited timer values back to schema units (2 becomes 2000) by writing them
        /// into the Setup object, then returns that object; every other member keeps whatever
        /// editing has set on it.
        /// </summary>
        public ControlDischargeSetupSchema MapSetupSchema()
        {
            ControlDischargeSetupSchema setup = Setup;

            setup.StartTimerInterval = StartTimerIntervalValue * 1000;
            setup.StopTimerInterval = StopTimerIntervalValue * 1000;

            return setup;
        }
    }
}
