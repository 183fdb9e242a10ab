/*
 * Holds a charge-control status snapshot: three mode flags, three PlcPowerRates values, a block of
 * condition flags and two receive timestamps. Each public property is a get/set pair over a
 * private field, and every setter passes that field by ref to SetField, inherited from
 * SchemaNotify, so all writes share one path. Callers that read or write several properties as a
 * group can synchronize on thisLock. Clear returns the object to its constructed state, using a
 * new instance as the template and then resetting both timestamps.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Implementing IControlChargeStatusSchema lets code that holds the interface read and set
    /// these values without referring to this class.
    /// </summary>
    public class ControlChargeStatusSchema : SchemaNotify, IControlChargeStatusSchema
    {
        /// <summary>
        /// Until set, every bool field here is false and each PlcPowerRates field holds the enum's
        /// zero value, which need not be a named member.
        /// </summary>
        private bool _isOnState;
        private bool _isLimPower;
        private bool _isTransition;
        private PlcPowerRates _powerRateState;
        /// <summary>
        /// PowerRateState, PowerRateCalc and AltPowerRateState are separate fields that nothing
        /// here keeps equal, so a caller can read them side by side and see when they differ.
        /// </summary>
        private PlcPowerRates _powerRateCalc;
        private PlcPowerRates _altPowerRateState;
        private bool _hasCellVoltHi;
        private bool _hasCellVoltPause;
        private bool _hasCellVoltLimPower;
        private bool _hasCellTempLo;
        private bool _hasCellTempHi;
        private bool _hasAmbientTempLo;
        private bool _hasAmbientTempHi;
        private bool _hasSupplyVoltHi;
        private bool _hasSupplyVoltPause;
        private bool _hasShuntVoltHi;
        private bool _hasShuntVoltPause;
        private bool _hasShuntVoltLimPower;
        private bool _hasShuntSocHi;
        private bool _hasShuntSocPause;
        private bool _hasCellsAboveInitalBypass;
        private bool _hasCellsAboveFinalBypass;
        private bool _hasCellsInBypass;
        private bool _hasBypassComplete;
        private bool _hasBypassSessionLo;
        private bool _hasBypassTempRelief;
        private bool _hasFluidFlowActive;

        /// <summary>
        /// The field is passed by ref so SetField can assign it. Code that wrote the private field
        /// directly would skip whatever SetField does.
        /// </summary>
        public bool IsOnState { get => _isOnState; set => SetField(ref _isOnState, value); }
        public bool IsLimPower { get => _isLimPower; set => SetField(ref _isLimPower, value); }
        public bool IsTransition { get => _isTransition; set => SetField(ref _isTransition, value); }
        public PlcPowerRates PowerRateState { get => _powerRateState; set => SetField(ref _powerRateState, value); }
        public PlcPowerRates PowerRateCalc { get => _powerRateCalc; set => SetField(ref _powerRateCalc, value); }
        public PlcPowerRates AltPowerRateState { get => _altPowerRateState; set => SetField(ref _altPowerRateState, value); }
        public bool hasCellVoltHi { get => _hasCellVoltHi; set => SetField(ref _hasCellVoltHi, value); }
        public bool hasCellVoltPause { get => _hasCellVoltPause; set => SetField(ref _hasCellVoltPause, value); }
        public bool hasCellVoltLimPower { get => _hasCellVoltLimPower; set => SetField(ref _hasCellVoltLimPower, value); }
        public bool hasCellTempLo { get => _hasCellTempLo; set => SetField(ref _hasCellTempLo, value); }
        public bool hasCellTempHi { get => _hasCellTempHi; set => SetField(ref _hasCellTempHi, value); }
        public bool hasAmbientTempLo { get => _hasAmbientTempLo; set => SetField(ref _hasAmbientTempLo, value); }
        public bool hasAmbientTempHi { get => _hasAmbientTempHi; set => SetField(ref _hasAmbientTempHi, value); }
        public bool hasSupplyVoltHi { get => _hasSupplyVoltHi; set => SetField(ref _hasSupplyVoltHi, value); }
        public bool hasSupplyVoltPause { get => _hasSupplyVoltPause; set => SetField(ref _hasSupplyVoltPause, value); }
        public bool hasShuntVoltHi { get => _hasShuntVoltHi; set => SetField(ref _hasShuntVoltHi, value); }
        public bool hasShuntVoltPause { get => _hasShuntVoltPause; set => SetField(ref _hasShuntVoltPause, value); }
        public bool hasShuntVoltLimPower { get => _hasShuntVoltLimPower; set => SetField(ref _hasShuntVoltLimPower, value); }
        public bool hasShuntSocHi { get => _hasShuntSocHi; set => SetField(ref _hasShuntSocHi, value); }
        public bool hasShuntSocPause { get => _hasShuntSocPause; set => SetField(ref _hasShuntSocPause, value); }
        public bool hasCellsAboveInitalBypass { get => _hasCellsAboveInitalBypass; set => SetField(ref _hasCellsAboveInitalBypass, value); }
        public bool hasCellsAboveFinalBypass { get => _hasCellsAboveFinalBypass; set => SetField(ref _hasCellsAboveFinalBypass, value); }
        public bool hasCellsInBypass { get => _hasCellsInBypass; set => SetField(ref _hasCellsInBypass, value); }
        public bool hasBypassComplete { get => _hasBypassComplete; set => SetField(ref _hasBypassComplete, value); }
        public bool hasBypassSessionLo { get => _hasBypassSessionLo; set => SetField(ref _hasBypassSessionLo, value); }
        public bool hasBypassTempRelief { get => _hasBypassTempRelief; set => SetField(ref _hasBypassTempRelief, value); }
        public bool hasFluidFlowActive { get => _hasFluidFlowActive; set => SetField(ref _hasFluidFlowActive, value); }

        /// <summary>
        /// Public and readonly, so every caller that locks on it gets the same object for this
        /// instance's lifetime. The class's own members never take it, so grouping several updates
        /// under the lock is up to the caller.
        /// </summary>
        public readonly object thisLock = new object();

        /// <summary>
        /// The initializer equals default(DateTime), which is DateTime.MinValue. That is also the
        /// value Clear restores, so comparing against MinValue separates a fresh or cleared
        /// instance from one whose time has been set.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;
        public DateTime CollectRxMisc { get => _collectRxMisc; set => SetField(ref _collectRxMisc, value); }

        private DateTime _collectRxTime = DateTime.MinValue;
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        /// <summary>
        /// A newly constructed instance serves as the reset template, because its fields hold
        /// exactly the defaults described above. That instance is handed to the Copy extension
        /// together with this one.
        /// </summary>
        public void Clear()
        {
            var Compare = new ControlChargeStatusSchema();
            this.Copy(Compare);
            // Both timestamps are assigned after Copy, so they end at MinValue whatever Copy does
            // with them. The assignments go through the setters, not the raw fields.
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }
}
