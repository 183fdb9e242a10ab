/*
 * Holds the configuration values for one group of cell nodes as typed properties. Every property
 * except DisableRefresh passes its assignment through the inherited SetField rather than writing
 * the backing field directly. Voltages and currents are decimals, temperatures are signed bytes,
 * and node IDs, counts and intervals are 16-bit unsigned values. Clear builds a
 * default-constructed instance, hands it to Copy, and then sets CollectRxTime to DateTime.MinValue
 * explicitly. Callers may read both the values and the lock object.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Xml.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Implements both ICellGroupSetupSchema and ISetupSchema, so one instance can be passed to
    /// code that expects either contract.
    /// </summary>
    public class CellGroupSetupSchema : SchemaNotify, ICellGroupSetupSchema, ISetupSchema
    {
        /// <summary>
        /// Created once per instance and readonly, so the reference that code locks on cannot be
        /// replaced; it is public, so synchronizing on it is left to the code that holds the
        /// schema.
        /// </summary>
        public readonly object thisLock = new object();

        /// <summary>
        /// A plain auto-property; unlike every other property here, assigning it does not go
        /// through SetField.
        /// </summary>
        public bool DisableRefresh { get; set; }

        private BattTypes _battTypeID;
        public BattTypes BattTypeID
        {
            get { return _battTypeID; }
            set { SetField(ref _battTypeID, value); }
        }

        /// <summary>
        /// FirstNodeID and LastNodeID are UInt16, so each is limited to 0–65535; nothing in this
        /// class requires FirstNodeID to be less than or equal to LastNodeID.
        /// </summary>
        private UInt16 _firstNodeID;
        public UInt16 FirstNodeID
        {
            get { return _firstNodeID; }
            set { SetField(ref _firstNodeID, value); }
        }

        private UInt16 _lastNodeID;
        public UInt16 LastNodeID
        {
            get { return _lastNodeID; }
            set { SetField(ref _lastNodeID, value); }
        }

        /// <summary>
        /// The cell voltage limits are decimals and are stored exactly as assigned; no ordering
        /// such as LoCellVolt &lt; NomCellVolt &lt; HiCellVolt is checked here.
        /// </summary>
        private decimal _nomCellVolt;
        public decimal NomCellVolt
        {
            get { return _nomCellVolt; }
            set { SetField(ref _nomCellVolt, value); }
        }

        private decimal _loCellVolt;
        public decimal LoCellVolt
        {
            get { return _loCellVolt; }
            set { SetField(ref _loCellVolt, value); }
        }

        private decimal _hiCellVolt;
        public decimal HiCellVolt
        {
            get { return _hiCellVolt; }
            set { SetField(ref _hiCellVolt, value); }
        }

        private decimal _bypassVoltLevel;
        public decimal BypassVoltLevel
        {
            get { return _bypassVoltLevel; }
            set { SetField(ref _bypassVoltLevel, value); }
        }

        private decimal _bypassAmpLimit;
        public decimal BypassAmpLimit
        {
            get { return _bypassAmpLimit; }
            set { SetField(ref _bypassAmpLimit, value); }
        }

        /// <summary>
        /// Temperature limits are sbyte, so they range from -128 to 127 and can hold values below
        /// zero; a value outside that range has to be converted before it can be assigned.
        /// </summary>
        private sbyte _bypassTempLimit;
        public sbyte BypassTempLimit
        {
            get { return _bypassTempLimit; }
            set { SetField(ref _bypassTempLimit, value); }
        }

        private sbyte _loCellTemp;
        public sbyte LoCellTemp
        {
            get { return _loCellTemp; }
            set { SetField(ref _loCellTemp, value); }
        }

        private sbyte _hiCellTemp;
        public sbyte HiCellTemp
        {
            get { return _hiCellTemp; }
            set { SetField(ref _hiCellTemp, value); }
        }

        private sbyte _loIgnoreTemp;
        public sbyte LoIgnoreTemp
        {
            get { return _loIgnoreTemp; }
            set { SetField(ref _loIgnoreTemp, value); }
        }

        /// <summary>
        /// Unlike the decimal voltage fields, this one is kept as a raw UInt16 and no scaling is
        /// applied in this class.
        /// </summary>
        private UInt16 _rawSleepVolt;
        public UInt16 RawSleepVolt
        {
            get { return _rawSleepVolt; }
            set { SetField(ref _rawSleepVolt, value); }
        }

        private bool _allowEntireRange;
        public bool AllowEntireRange
        {
            get { return _allowEntireRange; }
            set { SetField(ref _allowEntireRange, value); }
        }

        /// <summary>
        /// This second pair of node IDs is stored separately from FirstNodeID/LastNodeID; setting
        /// AllowEntireRange does not change either pair here.
        /// </summary>
        private UInt16 _entireFirstNodeID;
        public UInt16 EntireFirstNodeID
        {
            get { return _entireFirstNodeID; }
            set { SetField(ref _entireFirstNodeID, value); }
        }

        private UInt16 _entireLastNodeID;
        public UInt16 EntireLastNodeID
        {
            get { return _entireLastNodeID; }
            set { SetField(ref _entireLastNodeID, value); }
        }

        private bool _diffNomCellsInSeries;
        public bool DiffNomCellsInSeries
        {
            get { return _diffNomCellsInSeries; }
            set { SetField(ref _diffNomCellsInSeries, value); }
        }

        /// <summary>
        /// UInt16 count that is stored separately from the DiffNomCellsInSeries flag above; neither
        /// property reads the other.
        /// </summary>
        private UInt16 _nomCellsInSeries;
        public UInt16 NomCellsInSeries
        {
            get { return _nomCellsInSeries; }
            set { SetField(ref _nomCellsInSeries, value); }
        }

        private bool _preloadInitRange;
        public bool PreloadInitRange
        {
            get { return _preloadInitRange; }
            set { SetField(ref _preloadInitRange, value); }
        }

        private bool _reducedBalTime;
        public bool ReducedBalTime
        {
            get { return _reducedBalTime; }
            set { SetField(ref _reducedBalTime, value); }
        }

        private CellMonTypes _cellMonTypeID;
        public CellMonTypes CellMonTypeID
        {
            get { return _cellMonTypeID; }
            set { SetField(ref _cellMonTypeID, value); }
        }

        private decimal _bypassImpedance;
        public decimal BypassImpedance
        {
            get { return _bypassImpedance; }
            set { SetField(ref _bypassImpedance, value); }
        }



        /// <summary>
        /// Enum-typed mode; any value of BypassExtraModes, including an undefined numeric cast, is
        /// accepted and stored as given.
        /// </summary>
        private BypassExtraModes _bypassExtraMode;
        public BypassExtraModes BypassExtraMode
        {
            get { return _bypassExtraMode; }
            set { SetField(ref _bypassExtraMode, value); }
        }

        /// <summary>
        /// The two interval values (extra and stable) are UInt16, so they range from 0 to 65535 in
        /// whatever unit the caller uses.
        /// </summary>
        private UInt16 _bypassExtraInterval;
        public UInt16 BypassExtraInterval
        {
            get { return _bypassExtraInterval; }
            set { SetField(ref _bypassExtraInterval, value); }
        }

        private decimal _bypassLoVoltCutout;
        public decimal BypassLoVoltCutout
        {
            get { return _bypassLoVoltCutout; }
            set { SetField(ref _bypassLoVoltCutout, value); }
        }

        private decimal _bypassShuntChargeLimit;
        public decimal BypassShuntChargeLimit
        {
            get { return _bypassShuntChargeLimit; }
            set { SetField(ref _bypassShuntChargeLimit, value); }
        }

        private decimal _bypassShuntDischgLimit;
        public decimal BypassShuntDischgLimit
        {
            get { return _bypassShuntDischgLimit; }
            set { SetField(ref _bypassShuntDischgLimit, value); }
        }

        private decimal _bypassShuntSocLo;
        public decimal BypassShuntSocLo
        {
            get { return _bypassShuntSocLo; }
            set { SetField(ref _bypassShuntSocLo, value); }
        }

        private decimal _bypassCellVoltBanding;
        public decimal BypassCellVoltBanding
        {
            get { return _bypassCellVoltBanding; }
            set { SetField(ref _bypassCellVoltBanding, value); }
        }

        private decimal _bypassCellVoltDiff;
        public decimal BypassCellVoltDiff
        {
            get { return _bypassCellVoltDiff; }
            set { SetField(ref _bypassCellVoltDiff, value); }
        }

        private UInt16 _bypassStableInterval;
        public UInt16 BypassStableInterval
        {
            get { return _bypassStableInterval; }
            set { SetField(ref _bypassStableInterval, value); }
        }

        private decimal _bypassExtraAmpLimit;
        public decimal BypassExtraAmpLimit
        {
            get { return _bypassExtraAmpLimit; }
            set { SetField(ref _bypassExtraAmpLimit, value); }
        }

        /// <summary>
        /// Stored as a UInt16 like the other setup values; no comparison against SetupVers happens
        /// in this class.
        /// </summary>
        private UInt16 _setupVers;
        public UInt16 SetupVers
        {
            get { return _setupVers; }
            set { SetField(ref _setupVers, value); }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, the same value Clear restores, so a freshly built instance
        /// and a cleared one have the same timestamp.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;
        public DateTime CollectRxTime
        {
            get { return _collectRxTime; }
            set { SetField(ref _collectRxTime, value); }
        }

        /// <summary>
        /// Resets every value to the state of a newly constructed CellGroupSetupSchema.
        /// </summary>
        public void Clear()
        {
            // A new instance carries only the field initializers: zero or false for the value
            // fields, the first-declared member for enums, and MinValue for CollectRxTime.
            CellGroupSetupSchema empty = new CellGroupSetupSchema();
            this.Copy(empty);

            // Set after Copy, so CollectRxTime ends at DateTime.MinValue whatever Copy does with
            // that property.
            CollectRxTime = DateTime.MinValue;
        }
    }
}
