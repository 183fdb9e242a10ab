/*
 * Holds the live discharge-control status as observable values: on, limited-power and transition
 * flags, three PlcPowerRates values, and a set of has-prefixed condition flags. Every property
 * writes through SetField inherited from SchemaNotify. Two receive timestamps, CollectRxTime and
 * CollectRxMisc, are left out of serialization and both are reset by Clear. Unlike the setup
 * schemas it has no DisableRefresh switch and does not implement ISetupSchema.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <inheritdoc cref="IControlDischargeStatusSchema"/>
    [ExcludeFromCodeCoverage]
    public class ControlDischargeStatusSchema : SchemaNotify, IControlDischargeStatusSchema
    {
        /// <summary>
        /// Public lock object that no member here takes, so callers sharing the instance across
        /// threads coordinate through it themselves.
        /// </summary>
        public readonly object thisLock = new();

        #region Values

        /// <summary>
        /// The three state flags are stored independently; nothing here stops IsOnState and
        /// IsTransition from both being true.
        /// </summary>
        private bool _isOnState;
        private bool _isLimPower;
        private bool _isTransition;

        /// <summary>
        /// Three separate PlcPowerRates values, each starting at the enum's zero value and set on
        /// its own, so PowerRateState and PowerRateCalc may differ at any moment.
        /// </summary>
        private PlcPowerRates _powerRateState;
        private PlcPowerRates _powerRateCalc;
        private PlcPowerRates _altPowerRateState;

        /// <summary>
        /// These properties keep a lowercase has prefix, so System.Text.Json, which uses names as
        /// declared unless a naming policy is set, writes them as hasCellVoltLo and so on, unlike
        /// the capitalized names around them.
        /// </summary>
        private bool _hasCellVoltLo;
        private bool _hasCellVoltPause;
        private bool _hasCellVoltLimPower;

        private bool _hasCellTempLo;
        private bool _hasCellTempHi;
        private bool _hasAmbientTempLo;
        private bool _hasAmbientTempHi;
        private bool _hasSupplyVoltLo;
        private bool _hasSupplyVoltPause;

        private bool _hasShuntVoltLo;
        private bool _hasShuntVoltPause;
        private bool _hasShuntVoltLimPower;

        private bool _hasShuntSocLo;
        private bool _hasShuntSocPause;

        #endregion Values

        #region Properties

        public bool IsOnState
        {
            get => _isOnState;
            set => SetField(ref _isOnState, value);
        }

        public bool IsLimPower
        {
            get => _isLimPower;
            set => SetField(ref _isLimPower, value);
        }

        public bool IsTransition
        {
            get => _isTransition;
            set => SetField(ref _isTransition, value);
        }

        public PlcPowerRates PowerRateState
        {
            get => _powerRateState;
            set => SetField(ref _powerRateState, value);
        }

        public PlcPowerRates PowerRateCalc
        {
            get => _powerRateCalc;
            set => SetField(ref _powerRateCalc, value);
        }

        public PlcPowerRates AltPowerRateState
        {
            get => _altPowerRateState;
            set => SetField(ref _altPowerRateState, value);
        }

        public bool hasCellVoltLo
        {
            get => _hasCellVoltLo;
            set => SetField(ref _hasCellVoltLo, value);
        }
        public bool hasCellVoltPause
        {
            get => _hasCellVoltPause;
            set => SetField(ref _hasCellVoltPause, value);
        }
        public bool hasCellVoltLimPower
        {
            get => _hasCellVoltLimPower;
            set => SetField(ref _hasCellVoltLimPower, value);
        }

        public bool hasCellTempLo
        {
            get => _hasCellTempLo;
            set => SetField(ref _hasCellTempLo, value);
        }
        public bool hasCellTempHi
        {
            get => _hasCellTempHi;
            set => SetField(ref _hasCellTempHi, value);
        }
        public bool hasAmbientTempLo
        {
            get => _hasAmbientTempLo;
            set => SetField(ref _hasAmbientTempLo, value);
        }
        public bool hasAmbientTempHi
        {
            get => _hasAmbientTempHi;
            set => SetField(ref _hasAmbientTempHi, value);
        }
        public bool hasSupplyVoltLo
        {
            get => _hasSupplyVoltLo;
            set => SetField(ref _hasSupplyVoltLo, value);
        }

        public bool hasSupplyVoltPause
        {
            get => _hasSupplyVoltPause;
            set => SetField(ref _hasSupplyVoltPause, value);
        }
        public bool hasShuntVoltLo
        {
            get => _hasShuntVoltLo;
            set => SetField(ref _hasShuntVoltLo, value);
        }
        public bool hasShuntVoltPause
        {
            get => _hasShuntVoltPause;
            set => SetField(ref _hasShuntVoltPause, value);
        }
        public bool hasShuntVoltLimPower
        {
            get => _hasShuntVoltLimPower;
            set => SetField(ref _hasShuntVoltLimPower, value);
        }

        public bool hasShuntSocLo
        {
            get => _hasShuntSocLo;
            set => SetField(ref _hasShuntSocLo, value);
        }
        public bool hasShuntSocPause
        {
            get => _hasShuntSocPause;
            set => SetField(ref _hasShuntSocPause, value);
        }

        /// <summary>
        /// Ignored by both the DataContract and System.Text.Json serializers, so a deserialized
        /// instance holds DateTime.MinValue here, which equals default(DateTime).
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public DateTime CollectRxMisc
        {
            get => _collectRxMisc;
            set => SetField(ref _collectRxMisc, value);
        }
        private DateTime _collectRxMisc = DateTime.MinValue;

        /// <summary>
        /// A second receive timestamp set independently of CollectRxMisc and likewise excluded from
        /// both serializers.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }
        private DateTime _collectRxTime = DateTime.MinValue;
        #endregion Properties

        /// <summary>
        /// Clears data and values
        /// </summary>
        public void Clear()
        {
            // save events between clearing
            var save = new ControlDischargeStatusSchema();
            // Copy pairs this instance with a fresh default one, so the object reference stays the
            // same rather than being replaced.
            this.Copy(save);

            // Both timestamps are reset after Copy so they end at MinValue whatever Copy does with
            // members excluded from serialization.
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }
}
