/*
 * Holds thermal control status as two mirrored groups of boolean flags, one for cooling and one
 * for heating. Each group has an on state, a calculated on value, a transition flag, high or low
 * ambient and cell flags, and flags for which trigger fired. Every flag is written through the
 * base class's SetField. Two receive stamps, CollectRxTime and CollectRxMisc, are kept separately,
 * and Clear rebuilds the values from a new instance before it resets both stamps.
 */
using System;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ControlThermalStatusSchema : SchemaNotify, IControlThermalStatusSchema
    {
        #region Fields

        /// <summary>
        /// Exposed for callers that need several flags read or written as one unit; the accessors
        /// in this class don't take it.
        /// </summary>
        public readonly object thisLock = new object();

        #region Cool to Start Charger

        /// <summary>
        /// The state, calculated and transition flags are separate fields, so nothing here keeps
        /// them consistent with each other; the code that sets them decides how they relate.
        /// </summary>
        private bool _isOnStateCool;
        private bool _isOnCalcCool;
        private bool _isTransitionCool;
        private bool _hasAmbientTempHi;
        private bool _hasCellsInTempHi;
        private bool _hasAmbientTriggeredCool;
        private bool _hasCellTempTriggeredCool;

        #endregion

        #region Heat to Stop Charger

        private bool _isOnStateHeat;
        private bool _isOnCalcHeat;
        private bool _isTransitionHeat;
        private bool _hasAmbientTempLo;
        private bool _hasCellsInTempLo;
        private bool _hasAmbientTriggeredHeat;
        private bool _hasCellTempTriggeredHeat;

        #endregion

        #endregion

        #region Properties

        public bool IsOnStateCool {
            get => _isOnStateCool;
            set => SetField(ref _isOnStateCool, value);
        }

        public bool IsOnCalcCool {
            get => _isOnCalcCool;
            set => SetField(ref _isOnCalcCool, value);
        }

        public bool IsTransitionCool {
            get => _isTransitionCool;
            set => SetField(ref _isTransitionCool, value);
        }

        /// <summary>
        /// These members start with a lowercase "has", while the rest start with "Is"; the names
        /// are part of the public members, so renaming one changes what callers compile against.
        /// </summary>
        public bool hasAmbientTempHi {
            get => _hasAmbientTempHi;
            set => SetField(ref _hasAmbientTempHi, value);
        }

        public bool hasCellsInTempHi {
            get => _hasCellsInTempHi;
            set => SetField(ref _hasCellsInTempHi, value);
        }

        public bool hasAmbientTriggeredCool {
            get => _hasAmbientTriggeredCool;
            set => SetField(ref _hasAmbientTriggeredCool, value);
        }

        public bool hasCellTempTriggeredCool {
            get => _hasCellTempTriggeredCool;
            set => SetField(ref _hasCellTempTriggeredCool, value);
        }

        public bool IsOnStateHeat {
            get => _isOnStateHeat;
            set => SetField(ref _isOnStateHeat, value);
        }

        public bool IsOnCalcHeat {
            get => _isOnCalcHeat;
            set => SetField(ref _isOnCalcHeat, value);
        }

        public bool IsTransitionHeat {
            get => _isTransitionHeat;
            set => SetField(ref _isTransitionHeat, value);
        }

        public bool hasAmbientTempLo {
            get => _hasAmbientTempLo;
            set => SetField(ref _hasAmbientTempLo, value);
        }

        public bool hasCellsInTempLo {
            get => _hasCellsInTempLo;
            set => SetField(ref _hasCellsInTempLo, value);
        }

        public bool hasAmbientTriggeredHeat {
            get => _hasAmbientTriggeredHeat;
            set => SetField(ref _hasAmbientTriggeredHeat, value);
        }

        public bool hasCellTempTriggeredHeat {
            get => _hasCellTempTriggeredHeat;
            set => SetField(ref _hasCellTempTriggeredHeat, value);
        }
        #endregion

        #region Reception Parameters

        /// <summary>
        /// The two stamps are independent: updating one leaves the other at its last value,
        /// including the DateTime.MinValue set at construction or by Clear.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;
        private DateTime _collectRxTime = DateTime.MinValue;

        public DateTime CollectRxMisc {
            get => _collectRxMisc;
            set => SetField(ref _collectRxMisc, value);
        }

        public DateTime CollectRxTime {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        #endregion

        #region Functions

        public void Clear()
        {
            // Values are taken from a new default instance, and both stamps are then set to
            // DateTime.MinValue directly, so the result doesn't depend on what Copy moves.
            ControlThermalStatusSchema empty = new ControlThermalStatusSchema();
            this.Copy(empty);
            //Reset receive flags
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }

        #endregion
    }
}
