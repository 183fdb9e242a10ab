/*
 * Holds one set of discharge-control settings as observable values: a mode, two timer intervals,
 * behaviour switches, per-sensor monitoring switches with the thresholds they name, and a setup
 * version. Every public property except DisableRefresh stores into its private field through the
 * SetField helper inherited from SchemaNotify, so all writes to the settings pass through the base
 * class. CollectRxTime is kept out of serialization and exists only in memory. Clear works on the
 * existing instance by pairing it with a freshly constructed one whose fields all hold their
 * defaults.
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
    /// <inheritdoc cref="IControlDischargeSetupSchema"/>
    [ExcludeFromCodeCoverage]
    public class ControlDischargeSetupSchema : SchemaNotify, IControlDischargeSetupSchema, ISetupSchema
    {
        /// <summary>
        /// Public lock object that no member of this class takes, so property access is not
        /// synchronised and callers sharing an instance across threads have to lock on it
        /// themselves.
        /// </summary>
        public readonly object thisLock = new();

        /// <summary>
        /// Auto-property defaulting to false; unlike the settings it is written directly rather
        /// than through SetField, and with no ignore attribute it is serialized like them.
        /// </summary>
        public bool DisableRefresh { get; set; } = false;

        #region Values

        /// <summary>
        /// A new instance starts at the enum's zero value, whether or not ControlDischgModes names
        /// a member for it.
        /// </summary>
        private ControlDischgModes _controlMode;
        /// <summary>
        /// Both intervals are uint, ranging from 0 to 4294967295; no unit is fixed here and zero is
        /// accepted.
        /// </summary>
        private uint _stopTimerInterval;
        private uint _startTimerInterval;

        private bool _allowLimPowerStage;
        private bool _pauseWhenCriticalOff;
        private bool _remoteAmpOffUseNonZero;

        /// <summary>
        /// Each Monitor switch matches a threshold group below by name, but the class stores them
        /// independently and enforces no link between a switch and its values.
        /// </summary>
        private bool _monitorCellVoltLo;
        private bool _monitorCellTempLo;
        private bool _monitorCellTempHi;
        private bool _monitorAmbientLo;
        private bool _monitorAmbientHi;
        private bool _monitorSupplyLo;
        private bool _monitorShuntVoltLo;
        private bool _monitorShuntSocLo;

        /// <summary>
        /// Decimal keeps thresholds such as 3.05 exact; nothing here requires a Resume value to sit
        /// above its Lo value, so an inverted pair is stored as given.
        /// </summary>
        private decimal _cellVoltLo;
        private decimal _cellVoltResume;
        private decimal _cellVoltLimPower;
        /// <summary>
        /// sbyte holds whole numbers from -128 to 127; an int of 130 needs a cast and, unchecked,
        /// wraps to -126.
        /// </summary>
        private sbyte _cellTempLo;
        private sbyte _cellTempHi;
        private sbyte _ambientTempLo;
        private sbyte _ambientTempHi;

        private decimal _supplyVoltLo;
        private decimal _supplyVoltResume;

        private decimal _shuntVoltLo;
        private decimal _shuntVoltResume;
        private decimal _shuntVoltLimPower;

        private decimal _shuntSocLo;
        private decimal _shuntSocResume;

        private ushort _setupVers;

        #endregion Values

        #region Properties

        public ControlDischgModes ControlMode
        {
            get => _controlMode;
            set => SetField(ref _controlMode, value);
        }
        public uint StopTimerInterval
        {
            get => _stopTimerInterval;
            set => SetField(ref _stopTimerInterval, value);
        }
        public uint StartTimerInterval
        {
            get => _startTimerInterval;
            set => SetField(ref _startTimerInterval, value);
        }
        public bool AllowLimPowerStage
        {
            get => _allowLimPowerStage;
            set => SetField(ref _allowLimPowerStage, value);
        }
        public bool PauseWhenCriticalOff
        {
            get => _pauseWhenCriticalOff;
            set => SetField(ref _pauseWhenCriticalOff, value);
        }
        public bool RemoteAmpOffUseNonZero
        {
            get => _remoteAmpOffUseNonZero;
            set => SetField(ref _remoteAmpOffUseNonZero, value);
        }


        public bool MonitorCellVoltLo
        {
            get => _monitorCellVoltLo;
            set => SetField(ref _monitorCellVoltLo, value);
        }

        public bool MonitorCellTempLo
        {
            get => _monitorCellTempLo;
            set => SetField(ref _monitorCellTempLo, value);
        }

        public bool MonitorCellTempHi
        {
            get => _monitorCellTempHi;
            set => SetField(ref _monitorCellTempHi, value);
        }

        public bool MonitorAmbientLo
        {
            get => _monitorAmbientLo;
            set => SetField(ref _monitorAmbientLo, value);
        }
        public bool MonitorAmbientHi
        {
            get => _monitorAmbientHi;
            set => SetField(ref _monitorAmbientHi, value);
        }
        public bool MonitorSupplyLo
        {
            get => _monitorSupplyLo;
            set => SetField(ref _monitorSupplyLo, value);
        }
        public bool MonitorShuntVoltLo
        {
            get => _monitorShuntVoltLo;
            set => SetField(ref _monitorShuntVoltLo, value);
        }
        public bool MonitorShuntSocLo
        {
            get => _monitorShuntSocLo;
            set => SetField(ref _monitorShuntSocLo, value);
        }


        public decimal CellVoltLo
        {
            get => _cellVoltLo;
            set => SetField(ref _cellVoltLo, value);
        }

        public decimal CellVoltResume
        {
            get => _cellVoltResume;
            set => SetField(ref _cellVoltResume, value);
        }
        public decimal CellVoltLimPower
        {
            get => _cellVoltLimPower;
            set => SetField(ref _cellVoltLimPower, value);
        }
        public sbyte CellTempLo
        {
            get => _cellTempLo;
            set => SetField(ref _cellTempLo, value);
        }

        public sbyte CellTempHi
        {
            get => _cellTempHi;
            set => SetField(ref _cellTempHi, value);
        }

        public sbyte AmbientTempLo
        {
            get => _ambientTempLo;
            set => SetField(ref _ambientTempLo, value);
        }
        public sbyte AmbientTempHi
        {
            get => _ambientTempHi;
            set => SetField(ref _ambientTempHi, value);
        }
        public decimal SupplyVoltLo
        {
            get => _supplyVoltLo;
            set => SetField(ref _supplyVoltLo, value);
        }

        public decimal SupplyVoltResume
        {
            get => _supplyVoltResume;
            set => SetField(ref _supplyVoltResume, value);
        }
        public decimal ShuntVoltLo
        {
            get => _shuntVoltLo;
            set => SetField(ref _shuntVoltLo, value);
        }

        public decimal ShuntVoltResume
        {
            get => _shuntVoltResume;
            set => SetField(ref _shuntVoltResume, value);
        }
        public decimal ShuntVoltLimPower
        {
            get => _shuntVoltLimPower;
            set => SetField(ref _shuntVoltLimPower, value);
        }
        public decimal ShuntSocLo
        {
            get => _shuntSocLo;
            set => SetField(ref _shuntSocLo, value);
        }

        public decimal ShuntSocResume
        {
            get => _shuntSocResume;
            set => SetField(ref _shuntSocResume, value);
        }
        public ushort SetupVers
        {
            get => _setupVers;
            set => SetField(ref _setupVers, value);
        }

        /// <summary>
        /// IgnoreDataMember and JsonIgnore keep this out of DataContract and System.Text.Json
        /// output, so an instance produced by deserializing holds DateTime.MinValue here, which
        /// equals default(DateTime).
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }
        /// <summary>
        /// MinValue is both the starting value and the value Clear restores, so it marks an
        /// instance with no receive time recorded since creation or the last Clear.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;

        #endregion Properties

        /// <summary>
        /// Clears data and values
        /// </summary>
        public void Clear()
        {
            // save events between clearing
            var save = new ControlDischargeSetupSchema();
            // Copy comes from the Extensions namespace and receives this instance and the default
            // one, so the object keeps its identity for anyone holding a reference to it.
            this.Copy(save);
            // Set afterwards so CollectRxTime ends at MinValue whatever Copy does with members
            // excluded from serialization.
            CollectRxTime = DateTime.MinValue;
        }
    }
}
