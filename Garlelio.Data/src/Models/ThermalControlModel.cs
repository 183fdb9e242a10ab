/*
 * Carries the thermal control screen's state: the editable cooling and heating setup, and live
 * readings from several cached status records. Map(ControlThermalSetupSchema) copies the setup in,
 * converting its millisecond timers to seconds. Map(IDataCache) calls it and then refreshes
 * readings, on states and highlight flags on every call. MapSchema reverses the setup conversion
 * to build a record to send. The highlight flags depend on the Monitor settings held here, so they
 * must be worked out after the setup has been mapped.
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
    /// Model for the thermal control screen: the editable cooling and heating settings of the
    /// thermal setup record, the live readings as text and the flags that mark breached limits.
    /// Cooling starts at the Hi temperatures and stops at the Lo cutouts (the Cool...Gap values);
    /// heating starts at the Lo temperatures and stops at the Hi cutouts (the Heat...Gap values).
    /// </summary>
    public class ThermalControlModel : ReactiveObject
    {
        /// <summary>
        /// Stays at DateTime.MinValue until Map(IDataCache) has run once.
        /// </summary>
        private DateTime _setupRxTime;
        private ControlModes _controlModeCool;
        private ControlModes _controlModeHeat;
        /// <summary>
        /// Temperatures are held as decimal for editing but stored as whole sbyte degrees in the
        /// record, so any fraction typed here is lost on MapSchema.
        /// </summary>
        private decimal _hiCellTemp;
        private decimal _hiAmbientTemp;
        private decimal _loCellTemp;
        private decimal _loAmbientTemp;
        private decimal _coolLoCellTempGap;
        private decimal _coolLoAmbientGap;
        private decimal _heatHiCellTempGap;
        private decimal _heatHiAmbientGap;
        /// <summary>
        /// Each Monitor flag also gates its on-screen highlight in Map(IDataCache), besides being
        /// sent back in the record.
        /// </summary>
        private bool _monitorHiCellTemp;
        private bool _monitorHiAmbient;
        private bool _monitorLoCellTemp;
        private bool _monitorLoAmbient;
        private bool _monitorInBypass;
        /// <summary>
        /// Seconds, not the record's milliseconds; every conversion happens in the two mapping
        /// methods.
        /// </summary>
        private uint _startTimerIntervalCool;
        private uint _stopTimerIntervalCool;
        private uint _startTimerIntervalHeat;
        private uint _stopTimerIntervalHeat;
        /// <summary>
        /// From this field on, state comes from live status and cache data and is never written
        /// back by MapSchema.
        /// </summary>
        private bool _isOnStateCool;
        private bool _isOnStateHeat;
        private string _isOnStateCoolText;
        /// <summary>
        /// These names copy the status record's flags as they stand and are refreshed on every
        /// Map(IDataCache) call.
        /// </summary>
        private bool _hasCellsInTempHi;
        private bool _hasAmbientTempHi;
        private bool _hasCellsInBypass;
        /// <summary>
        /// Readings are kept as text already formatted to whole degrees for display.
        /// </summary>
        private string _hiCellTempText;
        private string _hiAmbientTempText;
        private string _bypassMaxText;
        /// <summary>
        /// True only when the matching breach flag and its Monitor setting are both on.
        /// </summary>
        private bool _highlightHiCellTemp;
        private bool _highlightHiAmbientTemp;
        private bool _highlightInBypass;

        /// <summary>
        /// Receive time of the thermal setup record; DateTime.MinValue until one has arrived.
        /// </summary>
        public DateTime SetupRxTime { get => _setupRxTime; set => this.RaiseAndSetIfChanged(ref _setupRxTime, value); }
        public ControlModes ControlModeCool { get => _controlModeCool; set => this.RaiseAndSetIfChanged(ref _controlModeCool, value); }
        public ControlModes ControlModeHeat { get => _controlModeHeat; set => this.RaiseAndSetIfChanged(ref _controlModeHeat, value); }
        public decimal HiCellTemp { get => _hiCellTemp; set => this.RaiseAndSetIfChanged(ref _hiCellTemp, value); }
        public decimal HiAmbientTemp { get => _hiAmbientTemp; set => this.RaiseAndSetIfChanged(ref _hiAmbientTemp, value); }
        public decimal LoCellTemp { get => _loCellTemp; set => this.RaiseAndSetIfChanged(ref _loCellTemp, value); }
        public decimal LoAmbientTemp { get => _loAmbientTemp; set => this.RaiseAndSetIfChanged(ref _loAmbientTemp, value); }
        /// <summary>
        /// Cooling cutouts (the record's LoCellTempCutout and LoAmbientCutout).
        /// </summary>
        public decimal CoolLoCellTempGap { get => _coolLoCellTempGap; set => this.RaiseAndSetIfChanged(ref _coolLoCellTempGap, value); }
        public decimal CoolLoAmbientGap { get => _coolLoAmbientGap; set => this.RaiseAndSetIfChanged(ref _coolLoAmbientGap, value); }
        /// <summary>
        /// Heating cutouts (the record's HiCellTempCutout and HiAmbientCutout).
        /// </summary>
        public decimal HeatHiCellTempGap { get => _heatHiCellTempGap; set => this.RaiseAndSetIfChanged(ref _heatHiCellTempGap, value); }
        public decimal HeatHiAmbientGap { get => _heatHiAmbientGap; set => this.RaiseAndSetIfChanged(ref _heatHiAmbientGap, value); }
        public bool MonitorHiCellTemp { get => _monitorHiCellTemp; set => this.RaiseAndSetIfChanged(ref _monitorHiCellTemp, value); }
        public bool MonitorHiAmbient { get => _monitorHiAmbient; set => this.RaiseAndSetIfChanged(ref _monitorHiAmbient, value); }
        public bool MonitorLoCellTemp { get => _monitorLoCellTemp; set => this.RaiseAndSetIfChanged(ref _monitorLoCellTemp, value); }
        public bool MonitorLoAmbient { get => _monitorLoAmbient; set => this.RaiseAndSetIfChanged(ref _monitorLoAmbient, value); }
        public bool MonitorInBypass { get => _monitorInBypass; set => this.RaiseAndSetIfChanged(ref _monitorInBypass, value); }
        /// <summary>
        /// Timers are held in seconds here; the setup record holds milliseconds.
        /// </summary>
        public uint StartTimerIntervalCool { get => _startTimerIntervalCool; set => this.RaiseAndSetIfChanged(ref _startTimerIntervalCool, value); }
        public uint StopTimerIntervalCool { get => _stopTimerIntervalCool; set => this.RaiseAndSetIfChanged(ref _stopTimerIntervalCool, value); }
        public uint StartTimerIntervalHeat { get => _startTimerIntervalHeat; set => this.RaiseAndSetIfChanged(ref _startTimerIntervalHeat, value); }
        public uint StopTimerIntervalHeat { get => _stopTimerIntervalHeat; set => this.RaiseAndSetIfChanged(ref _stopTimerIntervalHeat, value); }
        public bool IsOnStateCool { get => _isOnStateCool; set => this.RaiseAndSetIfChanged(ref _isOnStateCool, value); }
        public bool IsOnStateHeat { get => _isOnStateHeat; set => this.RaiseAndSetIfChanged(ref _isOnStateHeat, value); }
        public string IsOnStateCoolText { get => _isOnStateCoolText; set => this.RaiseAndSetIfChanged(ref _isOnStateCoolText, value); }
        /// <summary>
        /// Read-only in effect: Map(IDataCache) overwrites it from status each time, so setting it
        /// directly lasts only until the next refresh.
        /// </summary>
        public bool hasCellsInTempHi { get => _hasCellsInTempHi; set => this.RaiseAndSetIfChanged(ref _hasCellsInTempHi, value); }
        public bool hasAmbientTempHi { get => _hasAmbientTempHi; set => this.RaiseAndSetIfChanged(ref _hasAmbientTempHi, value); }
        public bool hasCellsInBypass { get => _hasCellsInBypass; set => this.RaiseAndSetIfChanged(ref _hasCellsInBypass, value); }
        public string HiCellTempText { get => _hiCellTempText; set => this.RaiseAndSetIfChanged(ref _hiCellTempText, value); }
        public string HiAmbientTempText { get => _hiAmbientTempText; set => this.RaiseAndSetIfChanged(ref _hiAmbientTempText, value); }
        public string BypassMaxText { get => _bypassMaxText; set => this.RaiseAndSetIfChanged(ref _bypassMaxText, value); }
        public bool HighlightHiCellTemp { get => _highlightHiCellTemp; set => this.RaiseAndSetIfChanged(ref _highlightHiCellTemp, value); }
        public bool HighlightHiAmbientTemp { get => _highlightHiAmbientTemp; set => this.RaiseAndSetIfChanged(ref _highlightHiAmbientTemp, value); }
        public bool HighlightInBypass { get => _highlightInBypass; set => this.RaiseAndSetIfChanged(ref _highlightInBypass, value); }

        /// <summary>
        /// Copies the thermal setup record into the editable settings unless isEdit is true. A null
        /// record is ignored. Timers are converted from milliseconds to seconds (the remainder is
        /// dropped).
        /// </summary>
        public void Map(ControlThermalSetupSchema setup, bool isEdit = false)
        {
            // A null record leaves all settings untouched.
            if (setup == null) return;
            // With isEdit true nothing is copied, so values the user is changing survive a
            // refresh.
            if (!isEdit)
            {
                this.ControlModeCool = setup.ControlModeCool;
                this.ControlModeHeat = setup.ControlModeHeat;
                this.HiCellTemp = setup.HiCellTemp;
                this.HiAmbientTemp = setup.HiAmbientTemp;
                this.LoCellTemp = setup.LoCellTemp;
                this.LoAmbientTemp = setup.LoAmbientTemp;
                // The record's Lo cutouts feed the cooling gap properties and its Hi cutouts the
                // heating ones; MapSchema swaps them back the same way.
                this.CoolLoCellTempGap = setup.LoCellTempCutout;
                this.CoolLoAmbientGap = setup.LoAmbientCutout;
                this.HeatHiCellTempGap = setup.HiCellTempCutout;
                this.HeatHiAmbientGap = setup.HiAmbientCutout;
                this.MonitorHiCellTemp = setup.MonitorHiCellTemp;
                this.MonitorHiAmbient = setup.MonitorHiAmbient;
                this.MonitorLoCellTemp = setup.MonitorLoCellTemp;
                this.MonitorLoAmbient = setup.MonitorLoAmbient;
                this.MonitorInBypass = setup.MonitorInBypass;
                // Integer division drops the remainder: 2500 ms becomes 2 s, and MapSchema later
                // sends 2000 ms.
                this.StartTimerIntervalCool = setup.StartTimerIntervalCool / 1000;
                this.StopTimerIntervalCool = setup.StopTimerIntervalCool / 1000;
                this.StartTimerIntervalHeat = setup.StartTimerIntervalHeat / 1000;
                this.StopTimerIntervalHeat = setup.StopTimerIntervalHeat / 1000;
            }
        }

        /// <summary>
        /// Maps the setup (see Map(ControlThermalSetupSchema, bool)) and always refreshes the live
        /// readings and states. A reading is highlighted only when its limit is breached and its
        /// monitoring is switched on.
        /// </summary>
        public void Map(IDataCache data, bool isEdit = false)
        {
            // Both records are read from the cache at call time; stat feeds only the live part
            // below.
            var setup = data.ControlThermalSetup;
            var stat = data.ControlThermalStatus;

            // Mapped first so the highlight checks below see the current Monitor flags: the
            // record's values normally, or the user's unsaved choices when isEdit is true.
            this.Map(setup, isEdit);

            this.IsOnStateCool = stat.IsOnStateCool;
            this.IsOnStateHeat = stat.IsOnStateHeat;
            // The cooling text is derived from the whole cache by DataViewCalc, not from stat
            // alone.
            this.IsOnStateCoolText = DataViewCalc.GetPlcCoolStateText(data);
            this.hasCellsInTempHi = stat.hasCellsInTempHi;
            this.hasAmbientTempHi = stat.hasAmbientTempHi;
            // Bypass state comes from the charge status record, not the thermal one.
            this.hasCellsInBypass = data.ControlChargeStatus.hasCellsInBypass;
            // "F0" rounds to no decimals in the current culture: a maximum of 24.6 shows as "25".
            this.HiCellTempText = data.LiveCellStats.MaxCellTemp.ToString("F0");
            this.HiAmbientTempText = data.SystemStatus.AmbientTemp.ToString("F0");
            this.BypassMaxText = data.LiveCellStats.MaxBypassTemp.ToString("F0");
            // Stamped after mapping and regardless of isEdit, so the screen's receive time keeps
            // moving during an edit.
            this.SetupRxTime = setup.CollectRxTime;

            // Example: stat reports hot cells but MonitorHiCellTemp is false, so no highlight;
            // both true gives a highlight.
            this.HighlightHiCellTemp = stat.hasCellsInTempHi && this.MonitorHiCellTemp;
            this.HighlightHiAmbientTemp = stat.hasAmbientTempHi && this.MonitorHiAmbient;
            // Uses the bypass state assigned a few lines above, which came from the charge status.
            this.HighlightInBypass = this.hasCellsInBypass && this.MonitorInBypass;
        }

        /// <summary>
        /// Builds a new thermal setup record from the current settings. Temperatures are whole
        /// degrees in the record (a fraction is dropped); timers go back to milliseconds.
        /// </summary>
        public ControlThermalSetupSchema MapSchema()
        {
            // Decimal-to-sbyte casts truncate toward zero (35.7 gives 35, -2.5 gives -2) and throw
            // OverflowException outside -128 to 127. Timers are multiplied back to milliseconds,
            // so 2 s becomes 2000.
            return new ControlThermalSetupSchema()
            {
                ControlModeCool = this.ControlModeCool,
                ControlModeHeat = this.ControlModeHeat,
                HiCellTemp = (sbyte)this.HiCellTemp,
                HiAmbientTemp = (sbyte)this.HiAmbientTemp,
                LoCellTemp = (sbyte)this.LoCellTemp,
                LoAmbientTemp = (sbyte)this.LoAmbientTemp,
                LoCellTempCutout = (sbyte)this.CoolLoCellTempGap,
                LoAmbientCutout = (sbyte)this.CoolLoAmbientGap,
                HiCellTempCutout = (sbyte)this.HeatHiCellTempGap,
                HiAmbientCutout = (sbyte)this.HeatHiAmbientGap,
                MonitorHiCellTemp = this.MonitorHiCellTemp,
                MonitorHiAmbient = this.MonitorHiAmbient,
                MonitorLoCellTemp = this.MonitorLoCellTemp,
                MonitorLoAmbient = this.MonitorLoAmbient,
                MonitorInBypass = this.MonitorInBypass,
                StartTimerIntervalCool = this.StartTimerIntervalCool * 1000,
                StopTimerIntervalCool = this.StopTimerIntervalCool * 1000,
                StartTimerIntervalHeat = this.StartTimerIntervalHeat * 1000,
                StopTimerIntervalHeat = this.StopTimerIntervalHeat * 1000
            };
        }
    }
}
