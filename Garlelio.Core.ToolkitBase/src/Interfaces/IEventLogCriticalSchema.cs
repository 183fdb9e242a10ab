/*
 * Holds one critical-control event log record as read-write properties: a device timestamp, cell
 * voltage and temperature extremes with byte IDs beside them, bypass and shunt readings, charge
 * and discharge targets, supply and ambient values, then many boolean flags and the input and
 * output states. Every member is a plain get/set property, so the implementer owns all the state
 * and callers may read or write in any order. The measurement block from DeviceTime through
 * AmbientTemp appears again, member for member, in the discharge event log contract, but the flag
 * set that follows is different.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IEventLogCriticalSchema
    {
        DateTime DeviceTime { get; set; }

        /// <summary>
        /// Voltages use decimal, so values keep their exact decimal digits. Each Min/Max pair has a
        /// byte _ID member, and a byte limits those IDs to 0–255.
        /// </summary>
        decimal MinCellVolt { get; set; }
        decimal MaxCellVolt { get; set; }
        byte MinCellVolt_ID { get; set; }
        byte MaxCellVolt_ID { get; set; }

        /// <summary>
        /// Temperatures are sbyte, so they fit only -128 to 127. Assigning an int reading needs an
        /// explicit cast, and in an unchecked context that cast wraps around instead of failing.
        /// </summary>
        sbyte MinCellTemp { get; set; }
        sbyte MaxCellTemp { get; set; }
        byte MinCellTemp_ID { get; set; }
        byte MaxCellTemp_ID { get; set; }

        decimal MinBypassAmp { get; set; }
        decimal MaxBypassAmp { get; set; }
        byte MinBypassPWM_ID { get; set; }
        byte MaxBypassPWM_ID { get; set; }

        sbyte MinBypassTemp { get; set; }
        sbyte MaxBypassTemp { get; set; }
        byte MinBypassTemp_ID { get; set; }
        byte MaxBypassTemp_ID { get; set; }

        decimal AvgCellVolt { get; set; }

        sbyte AvgCellTemp { get; set; }

        byte NumOfCellsInBypass { get; set; }
        byte NumOfCellsActive { get; set; }
        byte NumOfCells { get; set; }

        decimal MinBypassSession { get; set; }
        decimal MaxBypassSession { get; set; }
        byte MinBypassSession_ID { get; set; }
        byte MaxBypassSession_ID { get; set; }

        decimal Shunt_Volt { get; set; }
        decimal Shunt_Amp { get; set; }
        decimal Shunt_SocHiRes { get; set; }

        /// <summary>
        /// Targets are whole ushort values (0–65535), while the measured Shunt_Volt and Shunt_Amp
        /// are decimal. Any scaling between the two is left to the code that fills them.
        /// </summary>
        ushort Charge_TargetVolt { get; set; }
        ushort Charge_TargetAmp { get; set; }
        ushort Dischg_TargetVolt { get; set; }
        ushort Dischg_TargetAmp { get; set; }

        decimal SupplyVolt { get; set; }
        sbyte AmbientTemp { get; set; }

        byte NumOfCellsAboveInitalPWM { get; set; }
        byte NumOfCellsAboveFinalPWM { get; set; }

        /// <summary>
        /// From here down every flag is an independent bool. The interface ties none of them
        /// together, so a Lo and a Hi flag may both be set unless the implementer prevents it.
        /// </summary>
        bool IsBattOkState { get; set; }
        bool IsBattOkCalc { get; set; }
        bool IsTransition { get; set; }

        bool hasCellsOverdue { get; set; }
        bool hasCellsInVoltLo { get; set; }
        bool hasCellsInVoltHi { get; set; }
        bool hasCellsInTempLo { get; set; }
        bool hasCellsInTempHi { get; set; }

        bool hasSupplyVoltLo { get; set; }
        bool hasSupplyVoltHi { get; set; }

        bool hasAmbientTempLo { get; set; }
        bool hasAmbientTempHi { get; set; }

        bool hasShuntLoVolt { get; set; }
        bool hasShuntHiVolt { get; set; }
        bool hasShuntLoIdleVolt { get; set; }
        bool hasShuntPeakCharge { get; set; }
        bool hasShuntPeakDischg { get; set; }

        bool IsCriticalRecovery { get; set; }
        bool IsCriticalPrecharge { get; set; }

        bool Charge_IsOnState { get; set; }
        bool Charge_IsLimPower { get; set; }
        bool Charge_hasCellsInBypass { get; set; }
        bool Charge_hasBypassTempRelief { get; set; }

        bool Dischg_IsOnState { get; set; }
        bool Dischg_IsLimPower { get; set; }

        bool OutputFet5 { get; set; }
        bool OutputFet6 { get; set; }
        bool OutputFet7 { get; set; }
        bool OutputFet8 { get; set; }

        bool OutputRelay1 { get; set; }
        bool OutputRelay2 { get; set; }
        bool OutputRelay3 { get; set; }
        bool OutputRelay4 { get; set; }

        bool Input1_RunIdleMode { get; set; }
        bool Input2_ChargeNormalMode { get; set; }
        bool Input3_BattContactor { get; set; }
        bool Input4_LoadContactor { get; set; }
        /// <summary>
        /// Input5_SigIn is the only ushort among the six inputs. The other inputs are on/off
        /// booleans.
        /// </summary>
        ushort Input5_SigIn { get; set; }
        bool Input6 { get; set; }

        /// <summary>
        /// The PWM outputs are ushort levels, not on/off flags like the FET and relay outputs
        /// above.
        /// </summary>
        ushort OutputPwm1 { get; set; }
        ushort OutputPwm2 { get; set; }

    }
}
