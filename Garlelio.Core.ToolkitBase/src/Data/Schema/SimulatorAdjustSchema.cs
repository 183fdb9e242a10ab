/*
 * Holds simulator adjustment values: a target and delta for cell voltage and cell temperature, a
 * bypass maximum, a rapid-cell flag, and targets, deltas and an auto flag for shunt voltage and
 * current. Each property is a one-line accessor over a private field, written through the
 * inherited SetField and marked XmlIgnore. There is no Clear method, so values persist until
 * reassigned.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class SimulatorAdjustSchema : SchemaNotify, ISimulatorAdjustSchema
    {
        public readonly object thisLock = new object();

        #region "Cells"

        /// <summary>
        /// Each Target has a matching Delta. The setters accept any value of the type, and nothing
        /// here relates a delta to its target or requires it to be non-negative.
        /// </summary>
        private decimal
            _cellVoltTarget,
            _cellVoltDelta;

        /// <summary>
        /// sbyte keeps the temperature target and delta within -128 through 127.
        /// </summary>
        private sbyte
            _cellTempTarget,
            _cellTempDelta;

        [XmlIgnore]
        public decimal CellVoltTarget { get => _cellVoltTarget; set => SetField(ref _cellVoltTarget, value); }

        [XmlIgnore]
        public decimal CellVoltDelta { get => _cellVoltDelta; set => SetField(ref _cellVoltDelta, value); }

        [XmlIgnore]
        public sbyte CellTempTarget { get => _cellTempTarget; set => SetField(ref _cellTempTarget, value); }

        [XmlIgnore]
        public sbyte CellTempDelta { get => _cellTempDelta; set => SetField(ref _cellTempDelta, value); }

        /// <summary>
        /// byte caps the bypass maximum at 255.
        /// </summary>
        private
            byte _bypassMaxNum;

        private
            bool _rapidCell = false;

        [XmlIgnore]
        public byte BypassMaxNum { get => _bypassMaxNum; set => SetField(ref _bypassMaxNum, value); }

        [XmlIgnore]
        public bool RapidCell { get => _rapidCell; set => SetField(ref _rapidCell, value); }

        #endregion "Cells"

        #region "Shunt"

        private decimal
            _shuntVoltTarget,
            _shuntAmpTarget,
            _shuntVoltDelta,
            _shuntAmpDelta;

        /// <summary>
        /// Starts false, like RapidCell, until a caller sets it.
        /// </summary>
        private bool _shuntAmpAuto;

        [XmlIgnore]
        public decimal ShuntVoltTarget { get => _shuntVoltTarget; set => SetField(ref _shuntVoltTarget, value); }

        [XmlIgnore]
        public decimal ShuntAmpTarget { get => _shuntAmpTarget; set => SetField(ref _shuntAmpTarget, value); }

        [XmlIgnore]
        public decimal ShuntVoltDelta { get => _shuntVoltDelta; set => SetField(ref _shuntVoltDelta, value); }

        [XmlIgnore]
        public decimal ShuntAmpDelta { get => _shuntAmpDelta; set => SetField(ref _shuntAmpDelta, value); }

        [XmlIgnore]
        public bool ShuntAmpAuto { get => _shuntAmpAuto; set => SetField(ref _shuntAmpAuto, value); }

        #endregion "Shunt"
    }
}
