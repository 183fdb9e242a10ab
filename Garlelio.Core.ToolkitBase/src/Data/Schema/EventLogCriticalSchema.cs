/*
 * Holds one critical event-log record as a flat set of battery, cell, bypass, shunt, charge,
 * discharge and I/O readings. Each reading has a private backing field and a public property whose
 * setter routes through the inherited SetField helper. The only behaviour beyond storage is Clear,
 * which resets the record by copying from a newly constructed instance and then resetting the
 * collection receive time. Callers that need several properties to stay consistent with each other
 * can lock on the shared public lock object.
 */
using System;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema;

/// <summary>
/// Record type that derives its change handling from SchemaNotify and exposes its values through
/// IEventLogCriticalSchema; none of its properties validate or derive values, they only store what
/// callers set.
/// </summary>
public class EventLogCriticalSchema : SchemaNotify, IEventLogCriticalSchema
{
    /// <summary>
    /// One lock object per instance, readonly so it cannot be swapped while held. The accessors
    /// below do not take it, so callers must hold it themselves when they read or write several
    /// properties as one consistent snapshot.
    /// </summary>
    public readonly object thisLock = new();
    /// <summary>
    /// Starts at TimeUtils.EpochValue rather than the DateTime default, so both a new record and
    /// one reset by Clear carry that value until a device time is set.
    /// </summary>
    private DateTime _deviceTime = TimeUtils.EpochValue;
    /// <summary>
    /// Voltages, currents and other fractional readings use decimal, which stores exact decimal
    /// fractions without binary rounding.
    /// </summary>
    private decimal _MinCellVolt;
    private decimal _MaxCellVolt;
    /// <summary>
    /// The _ID fields are bytes, so each one holds a value from 0 to 255 and pairs with the Min or
    /// Max reading named before it.
    /// </summary>
    private byte _MinCellVolt_ID;
    private byte _MaxCellVolt_ID;
    /// <summary>
    /// Temperatures are signed bytes: whole values only, from -128 to 127. A caller holding a wider
    /// value such as 130 must narrow it before assigning.
    /// </summary>
    private sbyte _MinCellTemp;
    private sbyte _MaxCellTemp;
    private byte _MinCellTemp_ID;
    private byte _MaxCellTemp_ID;
    private decimal _MinBypassAmp;
    private decimal _MaxBypassAmp;
    private byte _MinBypassPWM_ID;
    private byte _MaxBypassPWM_ID;
    private sbyte _MinBypassTemp;
    private sbyte _MaxBypassTemp;
    private byte _MinBypassTemp_ID;
    private byte _MaxBypassTemp_ID;
    private decimal _AvgCellVolt;
    private sbyte _AvgCellTemp;
    /// <summary>
    /// Cell counts are bytes, so each one is capped at 255 and starts at zero.
    /// </summary>
    private byte _NumOfCellsInBypass;
    private byte _NumOfCellsActive;
    private byte _NumOfCells;
    private decimal _MinBypassSession;
    private decimal _MaxBypassSession;
    private byte _MinBypassSession_ID;
    private byte _MaxBypassSession_ID;
    private decimal _Shunt_Volt;
    private decimal _Shunt_Amp;
    private decimal _Shunt_SocHiRes;
    /// <summary>
    /// Target values are unsigned 16-bit integers, from 0 to 65535, with no fractional part, unlike
    /// the decimal readings above.
    /// </summary>
    private ushort _Charge_TargetVolt;
    private ushort _Charge_TargetAmp;
    private ushort _Dischg_TargetVolt;
    private ushort _Dischg_TargetAmp;
    private decimal _SupplyVolt;
    private sbyte _AmbientTemp;
    private byte _NumOfCellsAboveInitalPWM;
    private byte _NumOfCellsAboveFinalPWM;
    /// <summary>
    /// Every flag below starts false and is stored independently; nothing in this class keeps
    /// related flags, such as a Lo and Hi pair, from both being true.
    /// </summary>
    private bool _isBattOkState;
    private bool _isBattOkCalc;
    private bool _isTransition;
    private bool _hasCellsOverdue;
    private bool _hasCellsInVoltLo;
    private bool _hasCellsInVoltHi;
    private bool _hasCellsInTempLo;
    private bool _hasCellsInTempHi;
    private bool _hasSupplyVoltLo;
    private bool _hasSupplyVoltHi;
    private bool _hasAmbientTempLo;
    private bool _hasAmbientTempHi;
    private bool _hasShuntLoVolt;
    private bool _hasShuntHiVolt;
    private bool _hasShuntLoIdleVolt;
    private bool _hasShuntPeakCharge;
    private bool _hasShuntPeakDischg;
    private bool _isCriticalRecovery;
    private bool _isCriticalPrecharge;
    private bool _charge_IsOnState;
    private bool _charge_IsLimPower;
    private bool _charge_hasCellsInBypass;
    private bool _charge_hasBypassTempRelief;
    private bool _dischg_IsOnState;
    private bool _dischg_IsLimPower;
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
    /// <summary>
    /// Unlike the other inputs, this one is a 16-bit number rather than an on/off flag, so it can
    /// hold values from 0 to 65535.
    /// </summary>
    private ushort _Input5_SigIn;
    private bool _Input6;
    /// <summary>
    /// PWM outputs are unsigned 16-bit values that start at zero.
    /// </summary>
    private ushort _OutputPwm1;
    private ushort _OutputPwm2;
    /// <summary>
    /// No initializer, so a new instance holds DateTime.MinValue here, which is the same value
    /// Clear assigns.
    /// </summary>
    private DateTime _collectRxTime;

    /// <summary>
    /// Every property follows this shape: the getter returns the backing field directly, and the
    /// setter passes that field by reference to the inherited SetField, so the write happens there.
    /// A property added later should use the same call to behave like the others.
    /// </summary>
    public DateTime DeviceTime
    {
        get => _deviceTime;
        set => SetField(ref _deviceTime, value);
    }

    /// <summary>
    /// Minimum and maximum cell voltage are separate fields; nothing here checks that the minimum
    /// is less than or equal to the maximum.
    /// </summary>
    public decimal MinCellVolt
    {
        get => _MinCellVolt;
        set => SetField(ref _MinCellVolt, value);
    }

    public decimal MaxCellVolt
    {
        get => _MaxCellVolt;
        set => SetField(ref _MaxCellVolt, value);
    }

    public byte MinCellVolt_ID
    {
        get => _MinCellVolt_ID;
        set => SetField(ref _MinCellVolt_ID, value);
    }

    public byte MaxCellVolt_ID
    {
        get => _MaxCellVolt_ID;
        set => SetField(ref _MaxCellVolt_ID, value);
    }

    /// <summary>
    /// Setting a temperature only accepts an sbyte, so any narrowing or clamping of a wider reading
    /// happens before this setter is reached.
    /// </summary>
    public sbyte MinCellTemp
    {
        get => _MinCellTemp;
        set => SetField(ref _MinCellTemp, value);
    }

    public sbyte MaxCellTemp
    {
        get => _MaxCellTemp;
        set => SetField(ref _MaxCellTemp, value);
    }

    public byte MinCellTemp_ID
    {
        get => _MinCellTemp_ID;
        set => SetField(ref _MinCellTemp_ID, value);
    }

    public byte MaxCellTemp_ID
    {
        get => _MaxCellTemp_ID;
        set => SetField(ref _MaxCellTemp_ID, value);
    }

    /// <summary>
    /// The bypass current readings pair with the MinBypassPWM_ID and MaxBypassPWM_ID properties
    /// declared just below.
    /// </summary>
    public decimal MinBypassAmp
    {
        get => _MinBypassAmp;
        set => SetField(ref _MinBypassAmp, value);
    }

    public decimal MaxBypassAmp
    {
        get => _MaxBypassAmp;
        set => SetField(ref _MaxBypassAmp, value);
    }

    public byte MinBypassPWM_ID
    {
        get => _MinBypassPWM_ID;
        set => SetField(ref _MinBypassPWM_ID, value);
    }

    public byte MaxBypassPWM_ID
    {
        get => _MaxBypassPWM_ID;
        set => SetField(ref _MaxBypassPWM_ID, value);
    }

    public sbyte MinBypassTemp
    {
        get => _MinBypassTemp;
        set => SetField(ref _MinBypassTemp, value);
    }

    public sbyte MaxBypassTemp
    {
        get => _MaxBypassTemp;
        set => SetField(ref _MaxBypassTemp, value);
    }

    public byte MinBypassTemp_ID
    {
        get => _MinBypassTemp_ID;
        set => SetField(ref _MinBypassTemp_ID, value);
    }

    public byte MaxBypassTemp_ID
    {
        get => _MaxBypassTemp_ID;
        set => SetField(ref _MaxBypassTemp_ID, value);
    }

    /// <summary>
    /// Average values are stored as given; they are not computed here from the minimum and maximum.
    /// </summary>
    public decimal AvgCellVolt
    {
        get => _AvgCellVolt;
        set => SetField(ref _AvgCellVolt, value);
    }

    public sbyte AvgCellTemp
    {
        get => _AvgCellTemp;
        set => SetField(ref _AvgCellTemp, value);
    }

    /// <summary>
    /// The three counts are set independently, so the class does not enforce that cells in bypass
    /// or active cells stay within NumOfCells.
    /// </summary>
    public byte NumOfCellsInBypass
    {
        get => _NumOfCellsInBypass;
        set => SetField(ref _NumOfCellsInBypass, value);
    }

    public byte NumOfCellsActive
    {
        get => _NumOfCellsActive;
        set => SetField(ref _NumOfCellsActive, value);
    }

    public byte NumOfCells
    {
        get => _NumOfCells;
        set => SetField(ref _NumOfCells, value);
    }

    public decimal MinBypassSession
    {
        get => _MinBypassSession;
        set => SetField(ref _MinBypassSession, value);
    }

    public decimal MaxBypassSession
    {
        get => _MaxBypassSession;
        set => SetField(ref _MaxBypassSession, value);
    }

    public byte MinBypassSession_ID
    {
        get => _MinBypassSession_ID;
        set => SetField(ref _MinBypassSession_ID, value);
    }

    public byte MaxBypassSession_ID
    {
        get => _MaxBypassSession_ID;
        set => SetField(ref _MaxBypassSession_ID, value);
    }

    /// <summary>
    /// Shunt readings are decimals like the cell voltages, so fractional values keep their exact
    /// decimal digits.
    /// </summary>
    public decimal Shunt_Volt
    {
        get => _Shunt_Volt;
        set => SetField(ref _Shunt_Volt, value);
    }

    public decimal Shunt_Amp
    {
        get => _Shunt_Amp;
        set => SetField(ref _Shunt_Amp, value);
    }

    public decimal Shunt_SocHiRes
    {
        get => _Shunt_SocHiRes;
        set => SetField(ref _Shunt_SocHiRes, value);
    }

    /// <summary>
    /// Charge and discharge targets are whole numbers, so a fractional target must be scaled or
    /// rounded by the caller before assignment.
    /// </summary>
    public ushort Charge_TargetVolt
    {
        get => _Charge_TargetVolt;
        set => SetField(ref _Charge_TargetVolt, value);
    }

    public ushort Charge_TargetAmp
    {
        get => _Charge_TargetAmp;
        set => SetField(ref _Charge_TargetAmp, value);
    }

    public ushort Dischg_TargetVolt
    {
        get => _Dischg_TargetVolt;
        set => SetField(ref _Dischg_TargetVolt, value);
    }

    public ushort Dischg_TargetAmp
    {
        get => _Dischg_TargetAmp;
        set => SetField(ref _Dischg_TargetAmp, value);
    }

    public decimal SupplyVolt
    {
        get => _SupplyVolt;
        set => SetField(ref _SupplyVolt, value);
    }

    public sbyte AmbientTemp
    {
        get => _AmbientTemp;
        set => SetField(ref _AmbientTemp, value);
    }

    public byte NumOfCellsAboveInitalPWM
    {
        get => _NumOfCellsAboveInitalPWM;
        set => SetField(ref _NumOfCellsAboveInitalPWM, value);
    }

    public byte NumOfCellsAboveFinalPWM
    {
        get => _NumOfCellsAboveFinalPWM;
        set => SetField(ref _NumOfCellsAboveFinalPWM, value);
    }

    /// <summary>
    /// The state and calculated battery-ok flags are separate fields; agreement between them is not
    /// checked here.
    /// </summary>
    public bool IsBattOkState
    {
        get => _isBattOkState;
        set => SetField(ref _isBattOkState, value);
    }

    public bool IsBattOkCalc
    {
        get => _isBattOkCalc;
        set => SetField(ref _isBattOkCalc, value);
    }

    public bool IsTransition
    {
        get => _isTransition;
        set => SetField(ref _isTransition, value);
    }

    public bool hasCellsOverdue
    {
        get => _hasCellsOverdue;
        set => SetField(ref _hasCellsOverdue, value);
    }

    public bool hasCellsInVoltLo
    {
        get => _hasCellsInVoltLo;
        set => SetField(ref _hasCellsInVoltLo, value);
    }

    public bool hasCellsInVoltHi
    {
        get => _hasCellsInVoltHi;
        set => SetField(ref _hasCellsInVoltHi, value);
    }

    public bool hasCellsInTempLo
    {
        get => _hasCellsInTempLo;
        set => SetField(ref _hasCellsInTempLo, value);
    }

    public bool hasCellsInTempHi
    {
        get => _hasCellsInTempHi;
        set => SetField(ref _hasCellsInTempHi, value);
    }

    public bool hasSupplyVoltLo
    {
        get => _hasSupplyVoltLo;
        set => SetField(ref _hasSupplyVoltLo, value);
    }

    public bool hasSupplyVoltHi
    {
        get => _hasSupplyVoltHi;
        set => SetField(ref _hasSupplyVoltHi, value);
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

    public bool hasShuntLoVolt
    {
        get => _hasShuntLoVolt;
        set => SetField(ref _hasShuntLoVolt, value);
    }

    public bool hasShuntHiVolt
    {
        get => _hasShuntHiVolt;
        set => SetField(ref _hasShuntHiVolt, value);
    }

    public bool hasShuntLoIdleVolt
    {
        get => _hasShuntLoIdleVolt;
        set => SetField(ref _hasShuntLoIdleVolt, value);
    }

    public bool hasShuntPeakCharge
    {
        get => _hasShuntPeakCharge;
        set => SetField(ref _hasShuntPeakCharge, value);
    }

    public bool hasShuntPeakDischg
    {
        get => _hasShuntPeakDischg;
        set => SetField(ref _hasShuntPeakDischg, value);
    }

    /// <summary>
    /// The two critical-mode flags are independent booleans, so both can be true at once as far as
    /// this class is concerned.
    /// </summary>
    public bool IsCriticalRecovery
    {
        get => _isCriticalRecovery;
        set => SetField(ref _isCriticalRecovery, value);
    }

    public bool IsCriticalPrecharge
    {
        get => _isCriticalPrecharge;
        set => SetField(ref _isCriticalPrecharge, value);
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

    public bool Charge_hasCellsInBypass
    {
        get => _charge_hasCellsInBypass;
        set => SetField(ref _charge_hasCellsInBypass, value);
    }

    public bool Charge_hasBypassTempRelief
    {
        get => _charge_hasBypassTempRelief;
        set => SetField(ref _charge_hasBypassTempRelief, value);
    }

    public bool Dischg_IsOnState
    {
        get => _dischg_IsOnState;
        set => SetField(ref _dischg_IsOnState, value);
    }

    public bool Dischg_IsLimPower
    {
        get => _dischg_IsLimPower;
        set => SetField(ref _dischg_IsLimPower, value);
    }

    /// <summary>
    /// The output flags start false in a new record and after Clear.
    /// </summary>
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

    /// <summary>
    /// The input flags start false in a new record and after Clear, and Input5_SigIn starts at
    /// zero.
    /// </summary>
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

    /// <summary>
    /// Time the record was received, kept apart from DeviceTime; its default is DateTime.MinValue
    /// rather than the epoch value used for DeviceTime.
    /// </summary>
    public DateTime CollectRxTime
    {
        get => _collectRxTime;
        set => SetField(ref _collectRxTime, value);
    }

    /// <summary>
    /// Resets the record in place, so references held by other code keep pointing at the same
    /// object.
    /// </summary>
    public void Clear()
    {
        // A fresh instance supplies the reset values: TimeUtils.EpochValue for DeviceTime, and
        // zero, false or DateTime.MinValue for every other field.
        EventLogCriticalSchema emptyStructure = new();
        // Copy comes from the toolkit extensions and transfers the fresh instance's values onto
        // this one; whatever it carries over decides which fields this reset covers.
        this.Copy(emptyStructure);
        // Assigned after the copy, so CollectRxTime ends at DateTime.MinValue whatever Copy
        // transfers.
        CollectRxTime = DateTime.MinValue;
    }
}
