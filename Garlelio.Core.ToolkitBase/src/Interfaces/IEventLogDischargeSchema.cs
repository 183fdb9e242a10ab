/*
 * Describes one discharge event log record as read-write properties. It repeats the critical log's
 * timestamp, cell, bypass, shunt, target, supply and ambient block, then adds three PlcPowerRates
 * values and discharge-specific flags in place of the critical ones. There is no behaviour here,
 * so consumers set fields in any order and the implementer holds the data.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IEventLogDischargeSchema
    {
        DateTime DeviceTime { get; set; }

        decimal MinCellVolt { get; set; }
        decimal MaxCellVolt { get; set; }
        byte MinCellVolt_ID { get; set; }
        byte MaxCellVolt_ID { get; set; }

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

        ushort Charge_TargetVolt { get; set; }
        ushort Charge_TargetAmp { get; set; }
        ushort Dischg_TargetVolt { get; set; }
        ushort Dischg_TargetAmp { get; set; }

        decimal SupplyVolt { get; set; }
        sbyte AmbientTemp { get; set; }

        /// <summary>
        /// AltPowerRateState, PowerRateState and PowerRateCalc are separate values with nothing
        /// linking them. Whether the stored state matches the calculated one depends entirely on
        /// whoever assigns them.
        /// </summary>
        PlcPowerRates AltPowerRateState { get; set; }
        PlcPowerRates PowerRateState { get; set; }
        PlcPowerRates PowerRateCalc { get; set; }

        /// <summary>
        /// These flags have no prefix here. The critical schema exposes the same discharge flags as
        /// Dischg_IsOnState and Dischg_IsLimPower, so mapping between the two records has to pair
        /// them by meaning, not by exact name.
        /// </summary>
        bool IsOnState { get; set; }
        bool IsLimPower { get; set; }
        bool IsTransition { get; set; }

        /// <summary>
        /// Each monitored quantity can carry separate Lo, Pause and LimPower booleans. None of them
        /// implies another at this level.
        /// </summary>
        bool hasCellVoltLo { get; set; }
        bool hasCellVoltPause { get; set; }
        bool hasCellVoltLimPower { get; set; }

        bool hasCellTempLo { get; set; }
        bool hasCellTempHi { get; set; }

        bool hasAmbientTempLo { get; set; }
        bool hasAmbientTempHi { get; set; }

        bool hasSupplyVoltLo { get; set; }
        bool hasSupplyVoltPause { get; set; }

        bool hasShuntVoltLo { get; set; }
        bool hasShuntVoltPause { get; set; }
        bool hasShuntVoltLimPower { get; set; }

        bool hasShuntSocLo { get; set; }
        bool hasShuntSocPause { get; set; }

        /// <summary>
        /// Only IsBattOkState appears here. The critical record's IsBattOkCalc has no counterpart
        /// in this record.
        /// </summary>
        bool IsBattOkState { get; set; }

        bool Charge_IsOnState { get; set; }
        bool Charge_IsLimPower { get; set; }

        /// <summary>
        /// The FET, relay, input and PWM members below use the same names and types as the
        /// expansion status contract, so values can be copied across one to one.
        /// </summary>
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
        ushort Input5_SigIn { get; set; }
        bool Input6 { get; set; }

        ushort OutputPwm1 { get; set; }
        ushort OutputPwm2 { get; set; }

    }
}
