/*
 * Holds one charge event-log record as a flat set of properties: a device timestamp, cell voltage
 * and temperature extremes each paired with an ID byte, bypass current, temperature and session
 * figures, shunt readings, charge and discharge targets, power-rate states, status and alarm
 * flags, and input and output states. Every setter passes through SetField from SchemaNotify, so
 * all properties share whatever change handling that base provides. No setter checks ranges or
 * relations between values. Clear resets an instance in place by copying a newly constructed one
 * into it, so the field initializers define the reset values.
 */
#region Using Directives

using System;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

#endregion Using Directives

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    #region EventLogChargeSchema

    /// <summary>
    /// The record is mutable and reused: Clear returns it to construction defaults instead of
    /// replacing the object, so references other code holds stay valid across resets.
    /// </summary>
    public class EventLogChargeSchema : SchemaNotify, IEventLogChargeSchema
    {

        /// <summary>
        /// A public object callers can lock on. Nothing in this class takes the lock, and each
        /// setter updates only one field, so keeping a group of related properties consistent while
        /// writing or reading them is up to the code that shares the instance.
        /// </summary>
        public readonly object thisLock = new object();

        /// <summary>
        /// Starts at TimeUtils.EpochValue, not DateTime.MinValue. Because Clear copies from a new
        /// instance, a cleared record also gets EpochValue back here, which differs from the
        /// MinValue that CollectRxTime is reset to.
        /// </summary>
        private DateTime _deviceTime = TimeUtils.EpochValue;

        public DateTime DeviceTime
        {
            get { return _deviceTime; }
            set { SetField(ref _deviceTime, value); }
        }


        #region Prpoperites

        /// <summary>
        /// Cell voltages use decimal, so values such as 3.415 are held exactly. AvgCellVolt, the
        /// shunt readings and SupplyVolt use the same type.
        /// </summary>
        private decimal _minCellVolt;
        public decimal MinCellVolt { get { return _minCellVolt; } set { SetField(ref _minCellVolt, value); } }

        private decimal _maxCellVolt;
        public decimal MaxCellVolt { get { return _maxCellVolt; } set { SetField(ref _maxCellVolt, value); } }

        /// <summary>
        /// Each extreme value has a matching _ID byte that is stored separately. The setters do not
        /// tie them together, so a value and its ID are only consistent if the writer sets both,
        /// for example MinCellVolt = 3.1 with MinCellVolt_ID = 12.
        /// </summary>
        private byte _minCellVolt_ID;
        public byte MinCellVolt_ID { get { return _minCellVolt_ID; } set { SetField(ref _minCellVolt_ID, value); } }

        private byte _maxCellVolt_ID;
        public byte MaxCellVolt_ID { get { return _maxCellVolt_ID; } set { SetField(ref _maxCellVolt_ID, value); } }

        /// <summary>
        /// Cell temperatures are sbyte, so the range is -128 to 127. A reading of -20 fits, but a
        /// source value of 130 cannot be assigned without a cast, and an unchecked cast wraps it to
        /// -126.
        /// </summary>
        private sbyte _minCellTemp;
        public sbyte MinCellTemp { get { return _minCellTemp; } set { SetField(ref _minCellTemp, value); } }

        private sbyte _maxCellTemp;
        public sbyte MaxCellTemp { get { return _maxCellTemp; } set { SetField(ref _maxCellTemp, value); } }

        private byte _minCellTemp_ID;
        public byte MinCellTemp_ID { get { return _minCellTemp_ID; } set { SetField(ref _minCellTemp_ID, value); } }

        private byte _maxCellTemp_ID;
        public byte MaxCellTemp_ID { get { return _maxCellTemp_ID; } set { SetField(ref _maxCellTemp_ID, value); } }

        /// <summary>
        /// Bypass currents are decimal. The PWM ID bytes that follow pair with these current
        /// extremes, not with a separately stored PWM value.
        /// </summary>
        private decimal _minBypassAmp;
        public decimal MinBypassAmp { get { return _minBypassAmp; } set { SetField(ref _minBypassAmp, value); } }

        private decimal _maxBypassAmp;
        public decimal MaxBypassAmp { get { return _maxBypassAmp; } set { SetField(ref _maxBypassAmp, value); } }

        private byte _minBypassPWM_ID;
        public byte MinBypassPWM_ID { get { return _minBypassPWM_ID; } set { SetField(ref _minBypassPWM_ID, value); } }

        private byte _maxBypassPWM_ID;
        public byte MaxBypassPWM_ID { get { return _maxBypassPWM_ID; } set { SetField(ref _maxBypassPWM_ID, value); } }

        /// <summary>
        /// Bypass temperatures share the sbyte range of the cell temperatures, -128 to 127.
        /// </summary>
        private sbyte _minBypassTemp;
        public sbyte MinBypassTemp { get { return _minBypassTemp; } set { SetField(ref _minBypassTemp, value); } }

        private sbyte _maxBypassTemp;
        public sbyte MaxBypassTemp { get { return _maxBypassTemp; } set { SetField(ref _maxBypassTemp, value); } }

        private byte _minBypassTemp_ID;
        public byte MinBypassTemp_ID { get { return _minBypassTemp_ID; } set { SetField(ref _minBypassTemp_ID, value); } }

        private byte _maxBypassTemp_ID;
        public byte MaxBypassTemp_ID { get { return _maxBypassTemp_ID; } set { SetField(ref _maxBypassTemp_ID, value); } }

        /// <summary>
        /// The averages are stored as given and are not computed from the min and max fields.
        /// AvgCellTemp is sbyte, so any fractional average is lost before it arrives here.
        /// </summary>
        private decimal _avgCellVolt;
        public decimal AvgCellVolt { get { return _avgCellVolt; } set { SetField(ref _avgCellVolt, value); } }

        private sbyte _avgCellTemp;
        public sbyte AvgCellTemp { get { return _avgCellTemp; } set { SetField(ref _avgCellTemp, value); } }

        /// <summary>
        /// The counts are bytes, so each one tops out at 255. No setter enforces NumOfCellsInBypass
        /// &lt;= NumOfCellsActive &lt;= NumOfCells.
        /// </summary>
        private byte _numOfCellsInBypass;
        public byte NumOfCellsInBypass { get { return _numOfCellsInBypass; } set { SetField(ref _numOfCellsInBypass, value); } }

        private byte _numOfCellsActive;
        public byte NumOfCellsActive { get { return _numOfCellsActive; } set { SetField(ref _numOfCellsActive, value); } }

        private byte _numOfCells;
        public byte NumOfCells { get { return _numOfCells; } set { SetField(ref _numOfCells, value); } }

        /// <summary>
        /// The bypass session extremes follow the same value-plus-ID pattern as the cell extremes
        /// above.
        /// </summary>
        private decimal _minBypassSession;
        public decimal MinBypassSession { get { return _minBypassSession; } set { SetField(ref _minBypassSession, value); } }

        private decimal _maxBypassSession;
        public decimal MaxBypassSession { get { return _maxBypassSession; } set { SetField(ref _maxBypassSession, value); } }

        private byte _minBypassSession_ID;
        public byte MinBypassSession_ID { get { return _minBypassSession_ID; } set { SetField(ref _minBypassSession_ID, value); } }

        private byte _maxBypassSession_ID;
        public byte MaxBypassSession_ID { get { return _maxBypassSession_ID; } set { SetField(ref _maxBypassSession_ID, value); } }

        /// <summary>
        /// Shunt_SocHiRes is decimal, unlike the whole-number targets below, so fractional
        /// state-of-charge values such as 87.35 are kept.
        /// </summary>
        private decimal _shunt_Volt;
        public decimal Shunt_Volt { get { return _shunt_Volt; } set { SetField(ref _shunt_Volt, value); } }

        private decimal _shunt_Amp;
        public decimal Shunt_Amp { get { return _shunt_Amp; } set { SetField(ref _shunt_Amp, value); } }

        private decimal _shunt_SocHiRes;
        public decimal Shunt_SocHiRes { get { return _shunt_SocHiRes; } set { SetField(ref _shunt_SocHiRes, value); } }

        /// <summary>
        /// The charge and discharge targets are ushort, 0 to 65535, with no fractional part. A
        /// source value carrying decimals has to be scaled or rounded before it is assigned.
        /// </summary>
        private ushort _charge_TargetVolt;
        public ushort Charge_TargetVolt { get { return _charge_TargetVolt; } set { SetField(ref _charge_TargetVolt, value); } }

        private ushort _charge_TargetAmp;
        public ushort Charge_TargetAmp { get { return _charge_TargetAmp; } set { SetField(ref _charge_TargetAmp, value); } }

        private ushort _dischg_TargetVolt;
        public ushort Dischg_TargetVolt { get { return _dischg_TargetVolt; } set { SetField(ref _dischg_TargetVolt, value); } }

        private ushort _dischg_TargetAmp;
        public ushort Dischg_TargetAmp { get { return _dischg_TargetAmp; } set { SetField(ref _dischg_TargetAmp, value); } }

        /// <summary>
        /// SupplyVolt is decimal, while AmbientTemp below uses the same sbyte range as the cell
        /// temperatures.
        /// </summary>
        private decimal _supplyVolt;
        public decimal SupplyVolt { get { return _supplyVolt; } set { SetField(ref _supplyVolt, value); } }

        private sbyte _ambientTemp;
        public sbyte AmbientTemp { get { return _ambientTemp; } set { SetField(ref _ambientTemp, value); } }

        /// <summary>
        /// These are counts of cells above the initial and final PWM levels, held as bytes with a
        /// maximum of 255. The hasCellsAboveInitalBypass and hasCellsAboveFinalBypass flags further
        /// down are stored independently and are not derived from these counts.
        /// </summary>
        private byte _numOfCellsAboveInitalPWM;
        public byte NumOfCellsAboveInitalPWM { get { return _numOfCellsAboveInitalPWM; } set { SetField(ref _numOfCellsAboveInitalPWM, value); } }

        private byte _numOfCellsAboveFinalPWM;
        public byte NumOfCellsAboveFinalPWM { get { return _numOfCellsAboveFinalPWM; } set { SetField(ref _numOfCellsAboveFinalPWM, value); } }

        /// <summary>
        /// PowerRateState and PowerRateCalc are kept as separate values of the same enum, so a
        /// reported state and a calculated rate can differ within one record.
        /// </summary>
        private PlcPowerRates _powerRateState;
        public PlcPowerRates PowerRateState { get { return _powerRateState; } set { SetField(ref _powerRateState, value); } }

        private PlcPowerRates _powerRateCalc;
        public PlcPowerRates PowerRateCalc { get { return _powerRateCalc; } set { SetField(ref _powerRateCalc, value); } }

        /// <summary>
        /// These state flags default to false. A cleared or newly built record therefore reads as
        /// off, not limited and not in transition.
        /// </summary>
        private bool _IsOnState;
        public bool IsOnState { get { return _IsOnState; } set { SetField(ref _IsOnState, value); } }

        private bool _IsLimPower;
        public bool IsLimPower { get { return _IsLimPower; } set { SetField(ref _IsLimPower, value); } }

        private bool _IsTransition;
        public bool IsTransition { get { return _IsTransition; } set { SetField(ref _IsTransition, value); } }

        /// <summary>
        /// The has* flags are plain booleans set by the writer. No setter relates them to the
        /// numeric fields, so hasCellVoltHi can be true while MaxCellVolt is still 0.
        /// </summary>
        private bool _hasCellVoltHi;
        public bool hasCellVoltHi { get { return _hasCellVoltHi; } set { SetField(ref _hasCellVoltHi, value); } }

        private bool _hasCellVoltPause;
        public bool hasCellVoltPause { get { return _hasCellVoltPause; } set { SetField(ref _hasCellVoltPause, value); } }

        private bool _hasCellVoltLimPower;
        public bool hasCellVoltLimPower { get { return _hasCellVoltLimPower; } set { SetField(ref _hasCellVoltLimPower, value); } }

        private bool _hasCellTempLo;
        public bool hasCellTempLo { get { return _hasCellTempLo; } set { SetField(ref _hasCellTempLo, value); } }

        private bool _hasCellTempHi;
        public bool hasCellTempHi { get { return _hasCellTempHi; } set { SetField(ref _hasCellTempHi, value); } }

        private bool _hasAmbientTempLo;
        public bool hasAmbientTempLo { get { return _hasAmbientTempLo; } set { SetField(ref _hasAmbientTempLo, value); } }

        private bool _hasAmbientTempHi;
        public bool hasAmbientTempHi { get { return _hasAmbientTempHi; } set { SetField(ref _hasAmbientTempHi, value); } }

        private bool _hasSupplyVoltHi;
        public bool hasSupplyVoltHi { get { return _hasSupplyVoltHi; } set { SetField(ref _hasSupplyVoltHi, value); } }

        private bool _hasSupplyVoltPause;
        public bool hasSupplyVoltPause { get { return _hasSupplyVoltPause; } set { SetField(ref _hasSupplyVoltPause, value); } }

        private bool _hasShuntVoltHi;
        public bool hasShuntVoltHi { get { return _hasShuntVoltHi; } set { SetField(ref _hasShuntVoltHi, value); } }

        private bool _hasShuntVoltPause;
        public bool hasShuntVoltPause { get { return _hasShuntVoltPause; } set { SetField(ref _hasShuntVoltPause, value); } }

        private bool _hasShuntVoltLimPower;
        public bool hasShuntVoltLimPower { get { return _hasShuntVoltLimPower; } set { SetField(ref _hasShuntVoltLimPower, value); } }

        private bool _hasFluidFlowActive;
        public bool hasFluidFlowActive { get { return _hasFluidFlowActive; } set { SetField(ref _hasFluidFlowActive, value); } }

        private bool _hasShuntSocHi;
        public bool hasShuntSocHi { get { return _hasShuntSocHi; } set { SetField(ref _hasShuntSocHi, value); } }

        private bool _hasShuntSocPause;
        public bool hasShuntSocPause { get { return _hasShuntSocPause; } set { SetField(ref _hasShuntSocPause, value); } }

        private bool _hasCellsAboveInitalBypass;
        public bool hasCellsAboveInitalBypass { get { return _hasCellsAboveInitalBypass; } set { SetField(ref _hasCellsAboveInitalBypass, value); } }

        private bool _hasCellsAboveFinalBypass;
        public bool hasCellsAboveFinalBypass { get { return _hasCellsAboveFinalBypass; } set { SetField(ref _hasCellsAboveFinalBypass, value); } }

        private bool _hasCellsInBypass;
        public bool hasCellsInBypass { get { return _hasCellsInBypass; } set { SetField(ref _hasCellsInBypass, value); } }

        private bool _hasBypassComplete;
        public bool hasBypassComplete { get { return _hasBypassComplete; } set { SetField(ref _hasBypassComplete, value); } }

        private bool _hasBypassTempRelief;
        public bool hasBypassTempRelief { get { return _hasBypassTempRelief; } set { SetField(ref _hasBypassTempRelief, value); } }

        private bool _hasBypassSessionLo;
        public bool hasBypassSessionLo { get { return _hasBypassSessionLo; } set { SetField(ref _hasBypassSessionLo, value); } }

        /// <summary>
        /// AltPowerRateState is a third PlcPowerRates value, independent of PowerRateState and
        /// PowerRateCalc.
        /// </summary>
        private PlcPowerRates _AltPowerRateState;
        public PlcPowerRates AltPowerRateState { get { return _AltPowerRateState; } set { SetField(ref _AltPowerRateState, value); } }

        private bool _TxBypassExtra;
        public bool TxBypassExtra { get { return _TxBypassExtra; } set { SetField(ref _TxBypassExtra, value); } }

        private bool _IsBattOkState;
        public bool IsBattOkState { get { return _IsBattOkState; } set { SetField(ref _IsBattOkState, value); } }

        /// <summary>
        /// These discharge flags mirror IsOnState and IsLimPower for the discharge side and are set
        /// independently of them.
        /// </summary>
        private bool _Dischg_IsOnState;
        public bool Dischg_IsOnState { get { return _Dischg_IsOnState; } set { SetField(ref _Dischg_IsOnState, value); } }

        private bool _Dischg_IsLimPower;
        public bool Dischg_IsLimPower { get { return _Dischg_IsLimPower; } set { SetField(ref _Dischg_IsLimPower, value); } }

        /// <summary>
        /// The FET outputs start at 5 and the relays at 1. The numbers are part of the property
        /// names, so code that maps by index has to use these exact names.
        /// </summary>
        private bool _OutputFet5;
        public bool OutputFet5 { get { return _OutputFet5; } set { SetField(ref _OutputFet5, value); } }

        private bool _OutputFet6;
        public bool OutputFet6 { get { return _OutputFet6; } set { SetField(ref _OutputFet6, value); } }

        private bool _OutputFet7;
        public bool OutputFet7 { get { return _OutputFet7; } set { SetField(ref _OutputFet7, value); } }

        private bool _OutputFet8;
        public bool OutputFet8 { get { return _OutputFet8; } set { SetField(ref _OutputFet8, value); } }

        private bool _OutputRelay1;
        public bool OutputRelay1 { get { return _OutputRelay1; } set { SetField(ref _OutputRelay1, value); } }

        private bool _OutputRelay2;
        public bool OutputRelay2 { get { return _OutputRelay2; } set { SetField(ref _OutputRelay2, value); } }

        private bool _OutputRelay3;
        public bool OutputRelay3 { get { return _OutputRelay3; } set { SetField(ref _OutputRelay3, value); } }

        private bool _OutputRelay4;
        public bool OutputRelay4 { get { return _OutputRelay4; } set { SetField(ref _OutputRelay4, value); } }

        /// <summary>
        /// Inputs 1 to 4 and 6 are booleans. Input5_SigIn is the only ushort input, so it carries a
        /// numeric level instead of an on/off state.
        /// </summary>
        private bool _Input1_RunIdleMode;
        public bool Input1_RunIdleMode { get { return _Input1_RunIdleMode; } set { SetField(ref _Input1_RunIdleMode, value); } }

        private bool _Input2_ChargeNormalMode;
        public bool Input2_ChargeNormalMode { get { return _Input2_ChargeNormalMode; } set { SetField(ref _Input2_ChargeNormalMode, value); } }

        private bool _Input3_BattContactor;
        public bool Input3_BattContactor { get { return _Input3_BattContactor; } set { SetField(ref _Input3_BattContactor, value); } }

        private bool _Input4_LoadContactor;
        public bool Input4_LoadContactor { get { return _Input4_LoadContactor; } set { SetField(ref _Input4_LoadContactor, value); } }

        private ushort _Input5_SigIn;
        public ushort Input5_SigIn { get { return _Input5_SigIn; } set { SetField(ref _Input5_SigIn, value); } }

        private bool _Input6;
        public bool Input6 { get { return _Input6; } set { SetField(ref _Input6, value); } }

        /// <summary>
        /// The PWM outputs are ushort values, 0 to 65535, stored unscaled.
        /// </summary>
        private ushort _OutputPwm1;
        public ushort OutputPwm1 { get { return _OutputPwm1; } set { SetField(ref _OutputPwm1, value); } }

        private ushort _OutputPwm2;
        public ushort OutputPwm2 { get { return _OutputPwm2; } set { SetField(ref _OutputPwm2, value); } }

        /// <summary>
        /// [NonSerialized] applies only to this backing field. Serializers that honor the attribute
        /// skip it, so a deserialized copy comes back with default(DateTime) here whatever the
        /// sender held.
        /// </summary>
        [NonSerialized]
        private DateTime _collectRxTime;
        public DateTime CollectRxTime { get { return _collectRxTime; } set { SetField(ref _collectRxTime, value); } }

        #endregion Prpoperites

        /// <summary>
        /// Reset order matters. The copy from a default instance runs first, and then CollectRxTime
        /// is set so that it ends at DateTime.MinValue however the copy treats that field.
        /// </summary>
        public void Clear()
        {
            // A new instance holds exactly the field initializer values: EpochValue for
            // DeviceTime, zero or false for the numeric and flag fields, and the default enum
            // member for the power-rate fields.
            EventLogChargeSchema template = new EventLogChargeSchema();
            this.Copy(template);
            // This uses the property, not the field, so the reset passes through SetField like
            // every other assignment.
            CollectRxTime = DateTime.MinValue;
        }
    }
    #endregion EventLogChargeSchema

}
