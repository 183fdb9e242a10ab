/*
 * Holds control-critical status flags: IsBattOkState and IsBattOkCalc, a transition flag,
 * condition flags, recovery and precharge flags, and two receive timestamps. Every property writes
 * through SetField, inherited from SchemaNotify. Clear resets the object by way of a new instance
 * and the Copy extension, then sets both timestamps to MinValue. With no enum fields, every
 * non-timestamp value on a fresh or cleared instance is false.
 */
using System;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ControlCriticalStatusSchema : SchemaNotify, IControlCriticalStatusSchema
    {
        /// <summary>
        /// The State and Calc flags are independent fields that nothing here ties together, so a
        /// caller can read both and see when they disagree.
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

        public bool IsBattOkState { get => _isBattOkState; set => SetField(ref _isBattOkState, value); }
        public bool IsBattOkCalc { get => _isBattOkCalc; set => SetField(ref _isBattOkCalc, value); }
        public bool IsTransition { get => _isTransition; set => SetField(ref _isTransition, value); }
        public bool hasCellsOverdue { get => _hasCellsOverdue; set => SetField(ref _hasCellsOverdue, value); }
        public bool hasCellsInVoltLo { get => _hasCellsInVoltLo; set => SetField(ref _hasCellsInVoltLo, value); }
        public bool hasCellsInVoltHi { get => _hasCellsInVoltHi; set => SetField(ref _hasCellsInVoltHi, value); }
        public bool hasCellsInTempLo { get => _hasCellsInTempLo; set => SetField(ref _hasCellsInTempLo, value); }
        public bool hasCellsInTempHi { get => _hasCellsInTempHi; set => SetField(ref _hasCellsInTempHi, value); }
        public bool hasSupplyVoltLo { get => _hasSupplyVoltLo; set => SetField(ref _hasSupplyVoltLo, value); }
        public bool hasSupplyVoltHi { get => _hasSupplyVoltHi; set => SetField(ref _hasSupplyVoltHi, value); }
        public bool hasAmbientTempLo { get => _hasAmbientTempLo; set => SetField(ref _hasAmbientTempLo, value); }
        public bool hasAmbientTempHi { get => _hasAmbientTempHi; set => SetField(ref _hasAmbientTempHi, value); }
        public bool hasShuntLoVolt { get => _hasShuntLoVolt; set => SetField(ref _hasShuntLoVolt, value); }
        public bool hasShuntHiVolt { get => _hasShuntHiVolt; set => SetField(ref _hasShuntHiVolt, value); }
        public bool hasShuntLoIdleVolt { get => _hasShuntLoIdleVolt; set => SetField(ref _hasShuntLoIdleVolt, value); }
        public bool hasShuntPeakCharge { get => _hasShuntPeakCharge; set => SetField(ref _hasShuntPeakCharge, value); }
        public bool hasShuntPeakDischg { get => _hasShuntPeakDischg; set => SetField(ref _hasShuntPeakDischg, value); }
        public bool IsCriticalRecovery { get => _isCriticalRecovery; set => SetField(ref _isCriticalRecovery, value); }
        public bool IsCriticalPrecharge { get => _isCriticalPrecharge; set => SetField(ref _isCriticalPrecharge, value); }

        /// <summary>
        /// Public and readonly, so every caller that locks on it uses the same object. Nothing in
        /// this class locks on it, so callers must group related reads and writes under it
        /// themselves.
        /// </summary>
        public readonly object thisLock = new object();

        /// <summary>
        /// The initializer matches default(DateTime). MinValue is the value Clear restores, so
        /// comparing against it distinguishes an unset timestamp.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;

        public DateTime CollectRxMisc { get => _collectRxMisc; set => SetField(ref _collectRxMisc, value); }

        private DateTime _collectRxTime = DateTime.MinValue;

        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        /// <summary>
        /// A newly constructed instance supplies the all-false template, and it is passed to the
        /// Copy extension together with this instance.
        /// </summary>
        public void Clear()
        {
            var Compare = new ControlCriticalStatusSchema();
            this.Copy(Compare);
            // Both timestamps are set after Copy, so they end at MinValue whatever Copy did with
            // them.
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }
}
