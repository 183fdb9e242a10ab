/*
 * Holds one daily session summary. It has start and finish times, a critical event count, and
 * decimal minimum and maximum cell, supply and shunt voltages and shunt Soc values. It also keeps
 * sbyte reported temperature extremes, shunt peaks, cumulative Ah and kWh totals for charge and
 * discharge, two eight-slot elapsed arrays and a PayloadCRC16 value. Scalars are stored through
 * SetField; the arrays are plain auto-properties. Two receive stamps are kept apart, and Clear
 * resets everything from a new instance, then forces both stamps and the CRC field back to their
 * starting values.
 */
using System;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class DailySessionSchema : SchemaNotify, IDailySessionSchema
    {
        #region Fields

        public readonly object thisLock = new object();

        #region Current

        /// <summary>
        /// Start and finish both begin at TimeUtils.EpochValue, not at DateTime.MinValue as the
        /// receive stamps do, so code that compares the two kinds of time must allow for the
        /// different starting values.
        /// </summary>
        private DateTime _startTime = TimeUtils.EpochValue;
        private DateTime _finishTime = TimeUtils.EpochValue;
        private ushort _criticalEvents;
        private decimal _minCellVolt;
        private decimal _maxCellVolt;
        private decimal _minSupplyVolt;
        private decimal _maxSupplyVolt;
        /// <summary>
        /// Reported temperatures are sbyte, so they range from -128 to 127, unlike the decimal
        /// voltage and Soc fields.
        /// </summary>
        private sbyte _minReportedTemp;
        private sbyte _maxReportedTemp;
        private decimal _minShuntVolt;
        private decimal _maxShuntVolt;
        private decimal _minShuntSoc;
        private decimal _maxShuntSoc;
        private decimal _shuntPeakCharge;
        private decimal _shuntPeakDischg;
        private decimal _cumulShuntAhCharge;
        private decimal _cumulShuntAhDischg;
        private decimal _cumulShuntkWhCharge;
        private decimal _cumulShuntkWhDischg;
        /// <summary>
        /// PayloadCRC16 is a plain stored ushort; nothing in this class computes it or checks it
        /// against the other fields, so changing a field leaves it as it was.
        /// </summary>
        private ushort _payloadCRC16;

        #endregion
        #endregion

        #region Properties

        public DailySessionSchema()
        {

            // Each array gets eight slots at construction; as auto-properties they can be swapped
            // for an array of any length or for null, and writing an element does not pass through
            // SetField.
            SocBandElapsed = new ushort[8];
            ThermalBandElapsed = new ushort[8];
        }

        public DateTime StartTime {
            get => _startTime;
            set => SetField(ref _startTime, value);
        }

        public DateTime FinishTime {
            get => _finishTime;
            set => SetField(ref _finishTime, value);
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

        public sbyte MinReportedTemp {
            get => _minReportedTemp;
            set => SetField(ref _minReportedTemp, value);
        }

        public sbyte MaxReportedTemp {
            get => _maxReportedTemp;
            set => SetField(ref _maxReportedTemp, value);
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

        public decimal CumulShuntkWhCharge {
            get => _cumulShuntkWhCharge;
            set => SetField(ref _cumulShuntkWhCharge, value);
        }

        public decimal CumulShuntkWhDischg {
            get => _cumulShuntkWhDischg;
            set => SetField(ref _cumulShuntkWhDischg, value);
        }

        public ushort PayloadCRC16 {
            get => _payloadCRC16;
            set => SetField(ref _payloadCRC16, value);
        }

        #endregion

        #region Reception Parameters

        private DateTime _collectRxTime = DateTime.MinValue;
        /// <summary>
        /// CollectRxMisc is set apart from CollectRxTime, so either can be stamped while the other
        /// still holds DateTime.MinValue.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;

        public DateTime CollectRxTime {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        public DateTime CollectRxMisc {
            get => _collectRxMisc;
            set => SetField(ref _collectRxMisc, value);
        }

        #endregion

        #region Functions

        public void Clear()
        {
            // The new instance supplies the reset values; the stamps and PayloadCRC16 are then
            // written explicitly, so they end at DateTime.MinValue and 0 whatever Copy transfers.
            DailySessionSchema empty = new DailySessionSchema();
            this.Copy(empty);
            //Reset receive flags
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
            PayloadCRC16 = 0;
        }

        #endregion
    }
}
