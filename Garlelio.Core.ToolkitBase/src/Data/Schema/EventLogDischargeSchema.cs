/*
 * Holds one discharge event-log record as a flat set of value-type properties. These cover cell
 * voltage and temperature extremes with their paired byte IDs, bypass readings, cell counts, shunt
 * values, charge and discharge targets, power-rate states, alarm flags, expansion input and output
 * states, and two timestamps. The measurement properties from MinCellVolt through AmbientTemp
 * assign their backing fields directly. DeviceTime, the power-rate, flag, I/O and CollectRxTime
 * properties go through SetField, inherited from SchemaNotify. Clear resets the record by copying
 * a freshly built instance onto it, then forcing CollectRxTime back to DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Besides the SchemaNotify base, the class only has to satisfy IEventLogDischargeSchema; it
    /// has no constructor, so every field starts at its declared initializer or its type default.
    /// </summary>
    public class EventLogDischargeSchema : SchemaNotify, IEventLogDischargeSchema
    {
        /// <summary>
        /// Extreme cell voltages are decimal, but each paired ID is a byte, so an ID can only be 0
        /// to 255.
        /// </summary>
        private decimal _minCellVolt;
        private decimal _maxCellVolt;
        private byte _minCellVolt_ID;
        private byte _maxCellVolt_ID;
        /// <summary>
        /// Cell temperatures are sbyte, holding whole values from -128 to 127; a reading outside
        /// that range has to be clamped or converted before it is assigned here.
        /// </summary>
        private sbyte _minCellTemp;
        private sbyte _maxCellTemp;
        private byte _minCellTemp_ID;
        private byte _maxCellTemp_ID;
        /// <summary>
        /// The IDs that sit next to the bypass amp extremes are named _minBypassPWM_ID and
        /// _maxBypassPWM_ID, and their properties use those same names.
        /// </summary>
        private decimal _minBypassAmp;
        private decimal _maxBypassAmp;
        private byte _minBypassPWM_ID;
        private byte _maxBypassPWM_ID;
        private sbyte _minBypassTemp;
        private sbyte _maxBypassTemp;
        private byte _minBypassTemp_ID;
        private byte _maxBypassTemp_ID;
        /// <summary>
        /// The average cell temperature is an sbyte like the per-cell extremes, so an average such
        /// as 23.6 has to be reduced to a whole number by the caller before it can be stored.
        /// </summary>
        private decimal _avgCellVolt;
        private sbyte _avgCellTemp;
        /// <summary>
        /// Cell counts are bytes, capping each at 255, and the setters accept any byte, so keeping
        /// NumOfCellsInBypass and NumOfCellsActive no larger than NumOfCells is left to whoever
        /// fills the record.
        /// </summary>
        private byte _numOfCellsInBypass;
        private byte _numOfCellsActive;
        private byte _numOfCells;
        private decimal _minBypassSession;
        private decimal _maxBypassSession;
        private byte _minBypassSession_ID;
        private byte _maxBypassSession_ID;
        private decimal _shunt_Volt;
        private decimal _shunt_Amp;
        private decimal _shunt_SocHiRes;
        /// <summary>
        /// Charge and discharge targets are whole ushort values from 0 to 65535, unlike the decimal
        /// shunt readings just above them.
        /// </summary>
        private ushort _charge_TargetVolt;
        private ushort _charge_TargetAmp;
        private ushort _dischg_TargetVolt;
        private ushort _dischg_TargetAmp;
        private decimal _supplyVolt;
        private sbyte _ambientTemp;
        /// <summary>
        /// Three PlcPowerRates values are kept side by side: an alternate state, the current state
        /// and a calculated rate.
        /// </summary>
        private PlcPowerRates _altPowerRateState;
        private PlcPowerRates _powerRateState;
        private PlcPowerRates _powerRateCalc;
        private bool _isOnState;
        private bool _isLimPower;
        private bool _isTransition;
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
        private bool _isBattOkState;
        private bool _charge_IsOnState;
        private bool _charge_IsLimPower;
        /// <summary>
        /// The FET, relay and input fields match the ones in ExpansionStatusSchema. Input5_SigIn
        /// and the two PWM outputs are ushort levels; the rest are on/off flags.
        /// </summary>
        private bool _OutputFet5;
        private bool _OutputFet6;
        private bool _OutputFet7;
        private bool _OutputFet8;
        private bool _OutputRelay1;
        private bool _OutputRelay2;
        private bool _OutputRelay3;
        private bool _OutputRelay4;
        private bool _Input1_RunIdleMode;
        private bool _Input2_ChargeNormalMode;
        private bool _Input3_BattContactor;
        private bool _Input4_LoadContactor;
        private ushort _Input5_SigIn;
        private bool _Input6;
        private ushort _OutputPwm1;
        private ushort _OutputPwm2;
        /// <summary>
        /// Starts at default(DateTime), which is DateTime.MinValue, the same value Clear assigns.
        /// </summary>
        private DateTime _collectRxTime;

        /// <summary>
        /// Public and readonly so that code sharing an instance can lock on one object; none of
        /// this class's members take the lock themselves, so any synchronization is up to callers.
        /// </summary>
        public readonly object thisLock = new();
        /// <summary>
        /// Unlike every other field, DeviceTime starts at TimeUtils.EpochValue instead of its type
        /// default, and Clear takes its reset value from a new instance that carries this same
        /// initializer.
        /// </summary>
        private DateTime _deviceTime = TimeUtils.EpochValue;

        public DateTime DeviceTime
        {
            get => _deviceTime;
            // Routed through SetField like the state, flag and I/O properties further down, not by
            // plain assignment like the measurement properties that follow.
            set => SetField(ref _deviceTime, value);
        }

        public decimal MinCellVolt
        {
            get => _minCellVolt;
            // Plain assignment: this setter and every other measurement setter through AmbientTemp
            // bypass SetField, so writes to them never pass through the base class.
            set => _minCellVolt = value;
        }

        public decimal MaxCellVolt
        {
            get => _maxCellVolt;
            set => _maxCellVolt = value;
        }

        public byte MinCellVolt_ID
        {
            get => _minCellVolt_ID;
            set => _minCellVolt_ID = value;
        }

        public byte MaxCellVolt_ID
        {
            get => _maxCellVolt_ID;
            set => _maxCellVolt_ID = value;
        }

        public sbyte MinCellTemp
        {
            get => _minCellTemp;
            set => _minCellTemp = value;
        }

        public sbyte MaxCellTemp
        {
            get => _maxCellTemp;
            set => _maxCellTemp = value;
        }

        public byte MinCellTemp_ID
        {
            get => _minCellTemp_ID;
            set => _minCellTemp_ID = value;
        }

        public byte MaxCellTemp_ID
        {
            get => _maxCellTemp_ID;
            set => _maxCellTemp_ID = value;
        }

        public decimal MinBypassAmp
        {
            get => _minBypassAmp;
            set => _minBypassAmp = value;
        }

        public decimal MaxBypassAmp
        {
            get => _maxBypassAmp;
            set => _maxBypassAmp = value;
        }

        public byte MinBypassPWM_ID
        {
            get => _minBypassPWM_ID;
            set => _minBypassPWM_ID = value;
        }

        public byte MaxBypassPWM_ID
        {
            get => _maxBypassPWM_ID;
            set => _maxBypassPWM_ID = value;
        }

        public sbyte MinBypassTemp
        {
            get => _minBypassTemp;
            set => _minBypassTemp = value;
        }

        public sbyte MaxBypassTemp
        {
            get => _maxBypassTemp;
            set => _maxBypassTemp = value;
        }

        public byte MinBypassTemp_ID
        {
            get => _minBypassTemp_ID;
            set => _minBypassTemp_ID = value;
        }

        public byte MaxBypassTemp_ID
        {
            get => _maxBypassTemp_ID;
            set => _maxBypassTemp_ID = value;
        }

        public decimal AvgCellVolt
        {
            get => _avgCellVolt;
            set => _avgCellVolt = value;
        }

        public sbyte AvgCellTemp
        {
            get => _avgCellTemp;
            set => _avgCellTemp = value;
        }

        public byte NumOfCellsInBypass
        {
            get => _numOfCellsInBypass;
            set => _numOfCellsInBypass = value;
        }

        public byte NumOfCellsActive
        {
            get => _numOfCellsActive;
            set => _numOfCellsActive = value;
        }

        public byte NumOfCells
        {
            get => _numOfCells;
            set => _numOfCells = value;
        }

        public decimal MinBypassSession
        {
            get => _minBypassSession;
            set => _minBypassSession = value;
        }

        public decimal MaxBypassSession
        {
            get => _maxBypassSession;
            set => _maxBypassSession = value;
        }

        public byte MinBypassSession_ID
        {
            get => _minBypassSession_ID;
            set => _minBypassSession_ID = value;
        }

        public byte MaxBypassSession_ID
        {
            get => _maxBypassSession_ID;
            set => _maxBypassSession_ID = value;
        }

        public decimal Shunt_Volt
        {
            get => _shunt_Volt;
            set => _shunt_Volt = value;
        }

        public decimal Shunt_Amp
        {
            get => _shunt_Amp;
            set => _shunt_Amp = value;
        }

        public decimal Shunt_SocHiRes
        {
            get => _shunt_SocHiRes;
            set => _shunt_SocHiRes = value;
        }

        public ushort Charge_TargetVolt
        {
            get => _charge_TargetVolt;
            set => _charge_TargetVolt = value;
        }

        public ushort Charge_TargetAmp
        {
            get => _charge_TargetAmp;
            set => _charge_TargetAmp = value;
        }

        public ushort Dischg_TargetVolt
        {
            get => _dischg_TargetVolt;
            set => _dischg_TargetVolt = value;
        }

        public ushort Dischg_TargetAmp
        {
            get => _dischg_TargetAmp;
            set => _dischg_TargetAmp = value;
        }

        public decimal SupplyVolt
        {
            get => _supplyVolt;
            set => _supplyVolt = value;
        }

        public sbyte AmbientTemp
        {
            get => _ambientTemp;
            set => _ambientTemp = value;
        }

        public PlcPowerRates AltPowerRateState
        {
            get => _altPowerRateState;
            // The three power-rate properties are the first after DeviceTime to use SetField;
            // every property from here to CollectRxTime does the same.
            set => SetField(ref _altPowerRateState, value);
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

        /// <summary>
        /// The alarm-condition properties start with a lowercase has, unlike the other public
        /// properties, and callers and the interface refer to them by these exact names.
        /// </summary>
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

        public bool IsBattOkState
        {
            get => _isBattOkState;
            set => SetField(ref _isBattOkState, value);
        }

        public bool Charge_IsOnState
        {
            get => _charge_IsOnState;
            set => SetField(ref _charge_IsOnState, value);
        }

        public bool Charge_IsLimPower
        {
            get => _charge_IsLimPower;
            set => SetField(ref _charge_IsLimPower, value);
        }

        public bool OutputFet5
        {
            get => _OutputFet5;
            set => SetField(ref _OutputFet5, value);
        }

        public bool OutputFet6
        {
            get => _OutputFet6;
            set => SetField(ref _OutputFet6, value);
        }

        public bool OutputFet7
        {
            get => _OutputFet7;
            set => SetField(ref _OutputFet7, value);
        }

        public bool OutputFet8
        {
            get => _OutputFet8;
            set => SetField(ref _OutputFet8, value);
        }

        public bool OutputRelay1
        {
            get => _OutputRelay1;
            set => SetField(ref _OutputRelay1, value);
        }

        public bool OutputRelay2
        {
            get => _OutputRelay2;
            set => SetField(ref _OutputRelay2, value);
        }

        public bool OutputRelay3
        {
            get => _OutputRelay3;
            set => SetField(ref _OutputRelay3, value);
        }

        public bool OutputRelay4
        {
            get => _OutputRelay4;
            set => SetField(ref _OutputRelay4, value);
        }

        public bool Input1_RunIdleMode
        {
            get => _Input1_RunIdleMode;
            set => SetField(ref _Input1_RunIdleMode, value);
        }

        public bool Input2_ChargeNormalMode
        {
            get => _Input2_ChargeNormalMode;
            set => SetField(ref _Input2_ChargeNormalMode, value);
        }

        public bool Input3_BattContactor
        {
            get => _Input3_BattContactor;
            set => SetField(ref _Input3_BattContactor, value);
        }

        public bool Input4_LoadContactor
        {
            get => _Input4_LoadContactor;
            set => SetField(ref _Input4_LoadContactor, value);
        }

        /// <summary>
        /// Input5_SigIn is a ushort level rather than a flag, so it can carry any value from 0 to
        /// 65535.
        /// </summary>
        public ushort Input5_SigIn
        {
            get => _Input5_SigIn;
            set => SetField(ref _Input5_SigIn, value);
        }

        public bool Input6
        {
            get => _Input6;
            set => SetField(ref _Input6, value);
        }

        public ushort OutputPwm1
        {
            get => _OutputPwm1;
            set => SetField(ref _OutputPwm1, value);
        }

        public ushort OutputPwm2
        {
            get => _OutputPwm2;
            set => SetField(ref _OutputPwm2, value);
        }

        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            // Written through SetField like DeviceTime; Clear sets it explicitly so it ends at
            // DateTime.MinValue after every reset.
            set => SetField(ref _collectRxTime, value);
        }

        /// <summary>
        /// Resets the whole record in place, so existing references to this instance stay valid and
        /// see the cleared values.
        /// </summary>
        public void Clear()
        {
            // A new instance supplies the defaults: zero for numbers and enums, false for flags,
            // and TimeUtils.EpochValue for DeviceTime.
            var _default = new EventLogDischargeSchema();
            // Copy, an extension from Garlelio.Core.ToolkitBase.Extensions, takes the fresh
            // instance as its source of values for this one.
            this.Copy(_default);

            // Assigned after Copy so CollectRxTime ends at DateTime.MinValue whatever Copy does
            // with it, giving callers a fixed marker that no receive has been recorded since the
            // reset.
            CollectRxTime = DateTime.MinValue;
        }
    }
}
