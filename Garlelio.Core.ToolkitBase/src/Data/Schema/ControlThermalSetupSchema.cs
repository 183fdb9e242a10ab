/*
 * Keeps a thermal control setup in two parallel groups, one for cooling and one for heating. Each
 * group has a control mode, unsigned stop and start timer intervals, sbyte cell and ambient
 * thresholds with cutouts, and flags that choose which readings are monitored; cooling also has a
 * bypass monitor flag. Every property except DisableRefresh stores its value through the base
 * class's SetField. CollectRxTime stamps the last reception, and Clear rebuilds the values from a
 * new instance before setting that stamp back to DateTime.MinValue.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ControlThermalSetupSchema : SchemaNotify, IControlThermalSetupSchema, ISetupSchema
    {
        #region Fields

        /// <summary>
        /// Public, so code holding this instance can lock on the same object when it reads or
        /// writes several properties as one unit; none of the accessors below take this lock
        /// themselves.
        /// </summary>
        public readonly object thisLock = new object();

        #region Cool to Start Charger

        /// <summary>
        /// The cooling mode and its two intervals mirror the heating trio below field for field;
        /// the intervals are uint, so 0 is the lowest value either can hold.
        /// </summary>
        private ControlModes _controlModeCool;
        private uint _stopTimerIntervalCool;
        private uint _startTimerIntervalCool;

        // Cool Cell of Ambient trigger
        private sbyte _hiCellTemp;
        /// <summary>
        /// All thresholds and cutouts are sbyte, so they hold only whole values from -128 to 127; a
        /// wider reading must be range-checked before it is assigned, because an unchecked cast of
        /// 130 yields -126.
        /// </summary>
        private sbyte _hiAmbientTemp;
        private sbyte _hiCellTempCutout;
        private sbyte _hiAmbientCutout;
        /// <summary>
        /// Each monitor flag is stored apart from its threshold, so a threshold keeps its value
        /// while its flag is false.
        /// </summary>
        private bool _monitorHiCellTemp;
        private bool _monitorHiAmbient;

        // Cooling
        private bool _monitorInBypass;

        #endregion

        #region Heat to Stop Charger

        private ControlModes _controlModeHeat;
        private uint _stopTimerIntervalHeat;
        private uint _startTimerIntervalHeat;

        // Heating
        private sbyte _loCellTemp;
        private sbyte _loAmbientTemp;
        private sbyte _loCellTempCutout;
        private sbyte _loAmbientCutout;
        private bool _monitorLoCellTemp;
        private bool _monitorLoAmbient;

        #endregion

        #region Current

        private ushort _setupVers;

        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// A plain auto-property, so assigning it skips SetField, unlike every other property in
        /// this class.
        /// </summary>
        public bool DisableRefresh { get; set; }

        public ControlModes ControlModeCool {
            get => _controlModeCool;
            // Every setter hands its backing field by ref to SetField, which does the store;
            // assigning a backing field directly anywhere else would skip whatever else SetField
            // does.
            set => SetField(ref _controlModeCool, value);
        }

        public uint StopTimerIntervalCool {
            get => _stopTimerIntervalCool;
            set => SetField(ref _stopTimerIntervalCool, value);
        }

        public uint StartTimerIntervalCool {
            get => _startTimerIntervalCool;
            set => SetField(ref _startTimerIntervalCool, value);
        }

        public sbyte HiCellTemp {
            get => _hiCellTemp;
            set => SetField(ref _hiCellTemp, value);
        }

        public sbyte HiAmbientTemp {
            get => _hiAmbientTemp;
            set => SetField(ref _hiAmbientTemp, value);
        }

        public sbyte HiCellTempCutout {
            get => _hiCellTempCutout;
            set => SetField(ref _hiCellTempCutout, value);
        }

        public sbyte HiAmbientCutout {
            get => _hiAmbientCutout;
            set => SetField(ref _hiAmbientCutout, value);
        }

        public bool MonitorHiCellTemp {
            get => _monitorHiCellTemp;
            set => SetField(ref _monitorHiCellTemp, value);
        }

        public bool MonitorHiAmbient {
            get => _monitorHiAmbient;
            set => SetField(ref _monitorHiAmbient, value);
        }

        public bool MonitorInBypass {
            get => _monitorInBypass;
            set => SetField(ref _monitorInBypass, value);
        }

        public ControlModes ControlModeHeat {
            get => _controlModeHeat;
            set => SetField(ref _controlModeHeat, value);
        }

        public uint StopTimerIntervalHeat {
            get => _stopTimerIntervalHeat;
            set => SetField(ref _stopTimerIntervalHeat, value);
        }

        public uint StartTimerIntervalHeat {
            get => _startTimerIntervalHeat;
            set => SetField(ref _startTimerIntervalHeat, value);
        }

        public sbyte LoCellTemp {
            get => _loCellTemp;
            set => SetField(ref _loCellTemp, value);
        }

        public sbyte LoAmbientTemp {
            get => _loAmbientTemp;
            set => SetField(ref _loAmbientTemp, value);
        }

        public sbyte LoCellTempCutout {
            get => _loCellTempCutout;
            set => SetField(ref _loCellTempCutout, value);
        }

        public sbyte LoAmbientCutout {
            get => _loAmbientCutout;
            set => SetField(ref _loAmbientCutout, value);
        }

        public bool MonitorLoCellTemp {
            get => _monitorLoCellTemp;
            set => SetField(ref _monitorLoCellTemp, value);
        }

        public bool MonitorLoAmbient {
            get => _monitorLoAmbient;
            set => SetField(ref _monitorLoAmbient, value);
        }

        public ushort SetupVers {
            get => _setupVers;
            set => SetField(ref _setupVers, value);
        }

        #endregion

        #region Reception Parameters

        /// <summary>
        /// Starts at DateTime.MinValue, and Clear sets it back there, so a new or cleared instance
        /// holds that value until a reception stamps it.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;

        public DateTime CollectRxTime {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }
        #endregion

        #region Functions

        public void Clear()
        {
            // The reset values come from a newly built instance, so the field initializers in this
            // class decide what Clear restores; the receive stamp is then set explicitly, so it
            // ends at DateTime.MinValue whatever Copy transfers.
            ControlThermalSetupSchema empty = new ControlThermalSetupSchema();
            this.Copy(empty);
            //Reset receive flags
            CollectRxTime = DateTime.MinValue;
        }

        #endregion
    }
}
