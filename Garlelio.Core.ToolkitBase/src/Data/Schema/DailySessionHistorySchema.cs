/*
 * Holds one daily session history record. It has an ID, a time and a critical event count. It
 * keeps decimal minimum and maximum cell, supply and shunt voltages and shunt Soc values, and
 * sbyte thermal extremes. It also keeps shunt peaks, cumulative charge and discharge totals, and
 * two eight-slot elapsed arrays. Scalar properties store through SetField, while the arrays are
 * plain auto-properties. hasData reports whether both the record time and the receive stamp count
 * as defined, and Clear resets the record from a new instance.
 */
using System;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class DailySessionHistorySchema : SchemaNotify, IDailySessionHistorySchema
    {
        #region Fields

        public readonly object thisLock = new object();

        #region Current

        private ushort _id;
        /// <summary>
        /// _time starts at TimeUtils.EpochValue while _collectRxTime starts at DateTime.MinValue,
        /// so the two fields begin from different values even though hasData tests both with the
        /// same UndefinedDate check.
        /// </summary>
        private DateTime _time = TimeUtils.EpochValue;
        private ushort _criticalEvents;
        private decimal _minCellVolt;
        private decimal _maxCellVolt;
        private decimal _minSupplyVolt;
        private decimal _maxSupplyVolt;
        /// <summary>
        /// MinThermal and MaxThermal are sbyte, limited to -128 to 127, while the other extremes
        /// are decimal.
        /// </summary>
        private sbyte _minThermal;
        private sbyte _maxThermal;
        private decimal _minShuntVolt;
        private decimal _maxShuntVolt;
        private decimal _minShuntSoc;
        private decimal _maxShuntSoc;
        private decimal _shuntPeakCharge;
        private decimal _shuntPeakDischg;
        private decimal _cumulShuntAhCharge;
        private decimal _cumulShuntAhDischg;

        #endregion
        #endregion

        #region Properties

        public DailySessionHistorySchema()
        {

            // Both arrays get eight ushort slots at construction, so indexes 0 to 7 can be used at
            // once; a setter can still replace them with an array of another length or with null,
            // and writing an element never goes through SetField.
            SocBandElapsed = new ushort[8];
            ThermalBandElapsed = new ushort[8];
        }

        public ushort ID {
            get => _id;
            set => SetField(ref _id, value);
        }

        public DateTime Time {
            get => _time;
            set => SetField(ref _time, value);
        }

        public ushort CriticalEvents {
            get => _criticalEvents;
            set => SetField(ref _criticalEvents, value);
        }

        public ushort[] SocBandElapsed { get; set; }
        public ushort[] ThermalBandElapsed { get; set; }

        public decimal MinCellVolt {
            get => _minCellVolt;
            set => SetField(ref _minCellVolt, value);
        }

        public decimal MaxCellVolt {
            get => _maxCellVolt;
            set => SetField(ref _maxCellVolt, value);
        }

        public decimal MinSupplyVolt {
            get => _minSupplyVolt;
            set => SetField(ref _minSupplyVolt, value);
        }

        public decimal MaxSupplyVolt {
            get => _maxSupplyVolt;
            set => SetField(ref _maxSupplyVolt, value);
        }

        public sbyte MinThermal {
            get => _minThermal;
            set => SetField(ref _minThermal, value);
        }

        public sbyte MaxThermal {
            get => _maxThermal;
            set => SetField(ref _maxThermal, value);
        }

        public decimal MinShuntVolt {
            get => _minShuntVolt;
            set => SetField(ref _minShuntVolt, value);
        }

        public decimal MaxShuntVolt {
            get => _maxShuntVolt;
            set => SetField(ref _maxShuntVolt, value);
        }

        public decimal MinShuntSoc {
            get => _minShuntSoc;
            set => SetField(ref _minShuntSoc, value);
        }

        public decimal MaxShuntSoc {
            get => _maxShuntSoc;
            set => SetField(ref _maxShuntSoc, value);
        }

        public decimal ShuntPeakCharge {
            get => _shuntPeakCharge;
            set => SetField(ref _shuntPeakCharge, value);
        }

        public decimal ShuntPeakDischg {
            get => _shuntPeakDischg;
            set => SetField(ref _shuntPeakDischg, value);
        }

        public decimal CumulShuntAhCharge {
            get => _cumulShuntAhCharge;
            set => SetField(ref _cumulShuntAhCharge, value);
        }

        public decimal CumulShuntAhDischg {
            get => _cumulShuntAhDischg;
            set => SetField(ref _cumulShuntAhDischg, value);
        }

        #endregion

        #region Reception Parameters

        private DateTime _collectRxTime = DateTime.MinValue;

        public DateTime CollectRxTime {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        #endregion

        #region Functions

        /// <summary>
        /// True only when UndefinedDate reports false for both the receive stamp and the record
        /// time; the &amp;&amp; stops at the receive stamp when that one is undefined, so Time is
        /// only tested once a reception has been stamped.
        /// </summary>
        public bool hasData => _collectRxTime.UndefinedDate() == false && _time.UndefinedDate() == false;

        public void Clear()
        {
            // Builds a default instance, with new eight-slot arrays, as the source for Copy, then
            // sets the receive stamp to DateTime.MinValue directly.
            DailySessionHistorySchema empty = new DailySessionHistorySchema();
            this.Copy(empty);
            //Reset receive flags
            CollectRxTime = DateTime.MinValue;
        }

        #endregion
    }
}
