/*
 * Holds a ControlStripCycleModes value, three unsigned intervals, two low-voltage monitor flags
 * with their decimal thresholds, a setup version and a collection timestamp. Each serialized
 * property is written through the inherited SetField, while DisableRefresh is a plain
 * auto-property outside that path. Clear passes a newly built instance to Copy and then resets
 * CollectRxTime.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    using Garlelio.Core.Localization;
    using Garlelio.Core.ToolkitBase.Data.Localization;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Extensions;
    using Garlelio.Core.ToolkitBase.Interfaces;
    using System;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Control(2.0) StripCycle Setup Class
    /// </summary>
    public class ControlStripCycleSetupSchema : SchemaNotify, IControlStripCycleSetupSchema, ISetupSchema
    {
        #region Fields
        /// <summary>
        /// The field is readonly, so one lock object lasts for the instance's lifetime and survives
        /// Clear.
        /// </summary>
        public readonly object thisLock = new();
        private ControlStripCycleModes _controlMode;

        /// <summary>
        /// The three intervals are uint, ranging from 0 to 4294967295, and start at 0. No unit is
        /// fixed by this class.
        /// </summary>
        private uint _resumeDelayInterval;

        private uint _startTimerInterval;

        private uint _minElapsedInterval;

        /// <summary>
        /// Each monitor flag pairs with a decimal threshold: MonitorCellVoltLo with CellVoltLo and
        /// MonitorShuntVoltLo with ShuntVoltLo. Flags start false and thresholds start at 0m, and
        /// the setters store any value without checks.
        /// </summary>
        private bool _monitorCellVoltLo;

        private bool _monitorShuntVoltLo;

        private decimal _cellVoltLo;

        private decimal _shuntVoltLo;

        private ushort _setupVers;

        private DateTime _collectRxTime = DateTime.MinValue;

        #endregion Fields

        #region Properties

        /// <summary>
        /// module is polling status flag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool DisableRefresh { get; set; }

        /// <summary>
        /// JSON keys and LString keys come from StripCycleInfo member names, each with a _Desc key
        /// for the description.
        /// </summary>
        [JsonPropertyName(nameof(StripCycleInfo.ControlMode)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.ControlMode), nameof(StripCycleInfo.ControlMode_Desc))]
        public ControlStripCycleModes ControlMode { get => _controlMode; set => SetField(ref _controlMode, value); }

        [JsonPropertyName(nameof(StripCycleInfo.ResumeDelayInterval)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.ResumeDelayInterval), nameof(StripCycleInfo.ResumeDelayInterval_Desc))]
        public uint ResumeDelayInterval { get => _resumeDelayInterval; set => SetField(ref _resumeDelayInterval, value); }

        [JsonPropertyName(nameof(StripCycleInfo.StartTimerInterval)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.StartTimerInterval), nameof(StripCycleInfo.StartTimerInterval_Desc))]
        public uint StartTimerInterval { get => _startTimerInterval; set => SetField(ref _startTimerInterval, value); }

        [JsonPropertyName(nameof(StripCycleInfo.MinElapsedInterval)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.MinElapsedInterval), nameof(StripCycleInfo.MinElapsedInterval_Desc))]
        public uint MinElapsedInterval { get => _minElapsedInterval; set => SetField(ref _minElapsedInterval, value); }

        [JsonPropertyName(nameof(StripCycleInfo.MonitorCellVoltLo)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.MonitorCellVoltLo), nameof(StripCycleInfo.MonitorCellVoltLo_Desc))]
        public bool MonitorCellVoltLo { get => _monitorCellVoltLo; set => SetField(ref _monitorCellVoltLo, value); }

        [JsonPropertyName(nameof(StripCycleInfo.MonitorShuntVoltLo)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.MonitorShuntVoltLo), nameof(StripCycleInfo.MonitorShuntVoltLo_Desc))]
        public bool MonitorShuntVoltLo { get => _monitorShuntVoltLo; set => SetField(ref _monitorShuntVoltLo, value); }

        [JsonPropertyName(nameof(StripCycleInfo.CellVoltLo)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.CellVoltLo), nameof(StripCycleInfo.CellVoltLo_Desc))]
        public decimal CellVoltLo { get => _cellVoltLo; set => SetField(ref _cellVoltLo, value); }

        [JsonPropertyName(nameof(StripCycleInfo.ShuntVoltLo)), LString(typeof(StripCycleInfo), nameof(StripCycleInfo.ShuntVoltLo), nameof(StripCycleInfo.ShuntVoltLo_Desc))]
        public decimal ShuntVoltLo { get => _shuntVoltLo; set => SetField(ref _shuntVoltLo, value); }

        /// <summary>
        /// The label and key come from ControlSocLimitInfo, not StripCycleInfo. The JSON key is
        /// still SetupVers, since nameof yields only the member name.
        /// </summary>
        [JsonPropertyName(nameof(ControlSocLimitInfo.SetupVers)), LString(typeof(ControlSocLimitInfo), nameof(ControlSocLimitInfo.SetupVers), nameof(ControlSocLimitInfo.SetupVers_Desc))]
        public ushort SetupVers { get => _setupVers; set => SetField(ref _setupVers, value); }

        /// <summary>
        /// XmlIgnore affects XmlSerializer only; System.Text.Json still writes this timestamp.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        #endregion Properties

        #region Method

        /// <summary>
        /// Copy receives a new instance with mode zero, intervals 0, flags false, thresholds 0m and
        /// version 0.
        /// </summary>
        public void Clear()
        {
            // clean old data
            var schAryTemp = new ControlStripCycleSetupSchema();
            this.Copy(schAryTemp);
            // Assigned after Copy, so it ends at DateTime.MinValue either way. DisableRefresh is
            // left untouched by Clear.
            CollectRxTime = DateTime.MinValue;
        }

        #endregion Method
    }
}
