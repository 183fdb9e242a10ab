/*
 * Holds one quick session-history sample: an ID and times, operating state, cell voltage and
 * temperature figures, SoC, shunt readings and a bypass count. Setters notify only on change
 * through SchemaNotify.SetField. hasData tells whether both times are set, and Clear returns the
 * record to a fresh instance's values.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class QuickSessionHistorySchema : SchemaNotify, IQuickSessionHistorySchema
    {
        #region defined variables
        public readonly object thisLock = new object();
        #region prop field variables
        private ushort _id;
        /// <summary>
        /// Time starts at TimeUtils.EpochValue. _collectRxTime is left at default(DateTime), which
        /// equals DateTime.MinValue.
        /// </summary>
        private DateTime _time = TimeUtils.EpochValue;
        private SysOpStates _opState;
        private byte _controlLogic;
        /// <summary>
        /// Decimal equality in SetField is numeric, so assigning 1.00m over a stored 1.0m counts as
        /// unchanged and raises no event.
        /// </summary>
        private decimal _minCellVolt;
        private decimal _maxCellVolt;
        private decimal _avgCellVolt;
        /// <summary>
        /// Average cell temperature is a signed byte, so it spans -128 to 127.
        /// </summary>
        private sbyte _avgCellTemp;
        private decimal _socHiRes;
        private decimal _shuntVolt;
        private decimal _shuntAmp;
        private byte _numOfCellsInBypass;
        private DateTime _collectRxTime;
        #endregion prop field variables
        #endregion defined variables
        public ushort ID
        {
            get { return _id; }
            set { SetField(ref _id, value); }
        }
        public DateTime Time
        {
            get { return _time; }
            set { SetField(ref _time, value); }
        }
        public SysOpStates OpState
        {
            get { return _opState; }
            set { SetField(ref _opState, value); }
        }
        public byte ControlLogic
        {
            get { return _controlLogic; }
            set { SetField(ref _controlLogic, value); }
        }
        public decimal MinCellVolt
        {
            get { return _minCellVolt; }
            set { SetField(ref _minCellVolt, value); }
        }
        public decimal MaxCellVolt
        {
            get { return _maxCellVolt; }
            set { SetField(ref _maxCellVolt, value); }
        }
        public decimal AvgCellVolt
        {
            get { return _avgCellVolt; }
            set { SetField(ref _avgCellVolt, value); }
        }
        public sbyte AvgCellTemp
        {
            get { return _avgCellTemp; }
            set { SetField(ref _avgCellTemp, value); }
        }
        public decimal SocHiRes
        {
            get { return _socHiRes; }
            set { SetField(ref _socHiRes, value); }
        }
        public decimal ShuntVolt
        {
            get { return _shuntVolt; }
            set { SetField(ref _shuntVolt, value); }
        }
        public decimal ShuntAmp
        {
            get { return _shuntAmp; }
            set { SetField(ref _shuntAmp, value); }
        }
        public byte NumOfCellsInBypass
        {
            get { return _numOfCellsInBypass; }
            set { SetField(ref _numOfCellsInBypass, value); }
        }
        public DateTime CollectRxTime
        {
            get { return _collectRxTime; }
            set { SetField(ref _collectRxTime, value); }
        }

        /// <summary>
        /// True only when the UndefinedDate extension reports neither CollectRxTime nor Time as
        /// undefined. It is computed on each read and raises no notification of its own.
        /// </summary>
        public bool hasData { get { return !CollectRxTime.UndefinedDate() && !Time.UndefinedDate(); } }
        /// <summary>
        /// Copies from a freshly built instance, then sets CollectRxTime to DateTime.MinValue,
        /// which is also that instance's default.
        /// </summary>
        public void Clear()
        {
            QuickSessionHistorySchema source = new QuickSessionHistorySchema();
            this.Copy(source);
            CollectRxTime = DateTime.MinValue;
        }
    }
}
