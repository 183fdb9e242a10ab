/*
 * Stores a shunt's configuration: capacity, idle thresholds, state-of-charge count and
 * recalibration limits with their monitor flags, measurement filter modes, and a block of scaling,
 * limit and granularity values. Every property keeps its value in a private field, writes it
 * through the inherited SetField, and is marked XmlIgnore. None of the values is derived inside
 * the class; each holds whatever a caller last assigned. Clear follows the same reset path as the
 * metrics schema: it passes a fresh instance to Copy, then sets CollectRxTime to
 * DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ShuntSetupSchema : SchemaNotify, IShuntSetupSchema, ISetupSchema
    {
        /// <summary>
        /// Unlike the other properties, this is an auto-property, so it does not go through
        /// SetField. Nothing in this class reads it.
        /// </summary>
        public bool DisableRefresh { get; set; }
        /// <summary>
        /// Exposed for outside locking; no member here acquires it.
        /// </summary>
        public readonly object thisLock = new object();

        public void Clear()
        {
            // The fresh instance has zero decimals, false flags, zero-valued enums, SetupVers 0
            // and CollectRxTime at DateTime.MinValue.
            var blank = new ShuntSetupSchema();
            this.Copy(blank);
            this.CollectRxTime = DateTime.MinValue;
        }

        #region "Device Setup"

        /// <summary>
        /// All device setup values start at zero or false. The setters accept any value of their
        /// type, with no range or ordering checks between the Lo and Hi limits.
        /// </summary>
        private decimal _nomCapacity_mAh;
        private decimal _dischgIdle;
        private decimal _chargeIdle;
        private decimal _socCountLo;
        private decimal _socCountHi;
        private decimal _socLoRecal;
        private decimal _socHiRecal;
        private bool _reverseFlow;
        private bool _monitorSocLoRecal;
        private bool _monitorSocHiRecal;
        private bool _monitorInBypassRecal;

        [XmlIgnore]
        public decimal NomCapacity_mAh
        {
            get => _nomCapacity_mAh;
            set => SetField(ref _nomCapacity_mAh, value);
        }

        [XmlIgnore]
        public decimal DischgIdle
        {
            get => _dischgIdle;
            set => SetField(ref _dischgIdle, value);
        }

        [XmlIgnore]
        public decimal ChargeIdle
        {
            get => _chargeIdle;
            set => SetField(ref _chargeIdle, value);
        }

        [XmlIgnore]
        public decimal SocCountLo
        {
            get => _socCountLo;
            set => SetField(ref _socCountLo, value);
        }

        [XmlIgnore]
        public decimal SocCountHi
        {
            get => _socCountHi;
            set => SetField(ref _socCountHi, value);
        }

        [XmlIgnore]
        public decimal SocLoRecal
        {
            get => _socLoRecal;
            set => SetField(ref _socLoRecal, value);
        }

        [XmlIgnore]
        public decimal SocHiRecal
        {
            get => _socHiRecal;
            set => SetField(ref _socHiRecal, value);
        }

        [XmlIgnore]
        public bool ReverseFlow
        {
            get => _reverseFlow;
            set => SetField(ref _reverseFlow, value);
        }

        [XmlIgnore]
        public bool MonitorSocLoRecal
        {
            get => _monitorSocLoRecal;
            set => SetField(ref _monitorSocLoRecal, value);
        }

        [XmlIgnore]
        public bool MonitorSocHiRecal
        {
            get => _monitorSocHiRecal;
            set => SetField(ref _monitorSocHiRecal, value);
        }

        [XmlIgnore]
        public bool MonitorInBypassRecal
        {
            get => _monitorInBypassRecal;
            set => SetField(ref _monitorInBypassRecal, value);
        }

        #endregion "Device Setup"

        #region "Measurement Setup"

        /// <summary>
        /// Enum fields start at the underlying value 0, whether or not a named member has that
        /// value.
        /// </summary>
        private ShuntFilterVoltModes _filterVolt;
        private ShuntFilterAmpModes _filterAmp;

        [XmlIgnore]
        public ShuntFilterVoltModes FilterVolt
        {
            get => _filterVolt;
            set => SetField(ref _filterVolt, value);
        }

        [XmlIgnore]
        public ShuntFilterAmpModes FilterAmp
        {
            get => _filterAmp;
            set => SetField(ref _filterAmp, value);
        }

        #endregion "Measurement Setup"

        #region "Calculated Values"

        /// <summary>
        /// Despite the region name, nothing here calculates these values. They stay at zero, and
        /// ShuntTypeID at its zero value, until a caller assigns them.
        /// </summary>
        private ShuntTypes _shuntTypeID;
        private decimal _scale16_volt;
        private decimal _scale16_amp;
        private decimal _scale16_pw;
        private decimal _max16_Volt;
        private decimal _max16_Charge;
        private decimal _max16_Dischg;
        private decimal _max16Pw_Charge;
        private decimal _max16Pw_Dischg;
        /// <summary>
        /// The granularities are float while the scale and limit values are decimal. C# has no
        /// implicit conversion between the two, so combining them needs an explicit cast, and float
        /// keeps only about seven significant digits.
        /// </summary>
        private float _granularity_volt;
        private float _granularity_amp;
        private float _granularity_mAh;
        private float _granularity_celsius;
        private float _granularity_va;
        private float _granularity_vah;

        [XmlIgnore]
        public ShuntTypes ShuntTypeID
        {
            get => _shuntTypeID;
            set => SetField(ref _shuntTypeID, value);
        }

        [XmlIgnore]
        public decimal Scale16_volt
        {
            get => _scale16_volt;
            set => SetField(ref _scale16_volt, value);
        }

        [XmlIgnore]
        public decimal Scale16_amp
        {
            get => _scale16_amp;
            set => SetField(ref _scale16_amp, value);
        }

        [XmlIgnore]
        public decimal Scale16_pw
        {
            get => _scale16_pw;
            set => SetField(ref _scale16_pw, value);
        }

        [XmlIgnore]
        public decimal Max16_Volt
        {
            get => _max16_Volt;
            set => SetField(ref _max16_Volt, value);
        }

        [XmlIgnore]
        public decimal Max16_Charge
        {
            get => _max16_Charge;
            set => SetField(ref _max16_Charge, value);
        }

        [XmlIgnore]
        public decimal Max16_Dischg
        {
            get => _max16_Dischg;
            set => SetField(ref _max16_Dischg, value);
        }

        [XmlIgnore]
        public decimal Max16Pw_Charge
        {
            get => _max16Pw_Charge;
            set => SetField(ref _max16Pw_Charge, value);
        }

        [XmlIgnore]
        public decimal Max16Pw_Dischg
        {
            get => _max16Pw_Dischg;
            set => SetField(ref _max16Pw_Dischg, value);
        }

        [XmlIgnore]
        public float Granularity_volt
        {
            get => _granularity_volt;
            set => SetField(ref _granularity_volt, value);
        }

        [XmlIgnore]
        public float Granularity_amp
        {
            get => _granularity_amp;
            set => SetField(ref _granularity_amp, value);
        }

        [XmlIgnore]
        public float Granularity_mAh
        {
            get => _granularity_mAh;
            set => SetField(ref _granularity_mAh, value);
        }

        [XmlIgnore]
        public float Granularity_celcius
        {
            // The property is spelled Granularity_celcius but its field is _granularity_celsius,
            // so a text search for one spelling misses the other.
            get => _granularity_celsius;
            set => SetField(ref _granularity_celsius, value);
        }

        [XmlIgnore]
        public float Granularity_va
        {
            get => _granularity_va;
            set => SetField(ref _granularity_va, value);
        }

        [XmlIgnore]
        public float Granularity_vah
        {
            get => _granularity_vah;
            set => SetField(ref _granularity_vah, value);
        }

        #endregion "Calculated Values"

        #region "File Setup"

        /// <summary>
        /// Starts at 0; nothing in this class compares or increments it.
        /// </summary>
        private ushort _setupVers = 0;

        [XmlIgnore]
        public ushort SetupVers
        {
            get => _setupVers;
            set => SetField(ref _setupVers, value);
        }

        #endregion "File Setup"

        #region "Time Tags"

        /// <summary>
        /// DateTime.MinValue marks "not yet received"; Clear restores it explicitly after Copy.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;

        /// <summary>
        /// Last time when History Request is recieved.
        /// </summary>
        [XmlIgnore]
        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        #endregion "Time Tags"
    }
}
