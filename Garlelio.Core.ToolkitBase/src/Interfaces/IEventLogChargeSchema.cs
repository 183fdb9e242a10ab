/*
 * Declares a settable snapshot of readings and states tied to one DeviceTime. It covers cell,
 * bypass and session extremes with byte IDs beside them, averages and counts, shunt and supply
 * readings, charge and discharge targets, power-rate values, status flags, and output and input
 * states. No member has behaviour, so the record is only as consistent as the code that fills it.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IEventLogChargeSchema
    {
        DateTime DeviceTime { get; set; }
        decimal MinCellVolt { get; set; }
        decimal MaxCellVolt { get; set; }
        /// <summary>
        /// Each _ID member is a byte beside a min or max value, so it can take 256 distinct values.
        /// The interface does not tie an ID to the value beside it.
        /// </summary>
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
        /// <summary>
        /// These three counts are bytes, limited to 0 through 255. Nothing here keeps
        /// NumOfCellsInBypass or NumOfCellsActive at or below NumOfCells.
        /// </summary>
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
        /// The targets are ushort, like the Target members of IControlRemoteStatusSchema, while the
        /// shunt and supply readings above are decimal.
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
        /// PowerRateState, PowerRateCalc, AltPowerRateState, IsOnState, IsLimPower and IsTransition
        /// match members of IControlDischargeStatusSchema in name and type. The voltage and Soc
        /// flags here use Hi where that schema uses Lo, and the bypass flags are extra.
        /// </summary>
        PlcPowerRates PowerRateState { get; set; }
        PlcPowerRates PowerRateCalc { get; set; }
        bool IsOnState { get; set; }
        bool IsLimPower { get; set; }
        bool IsTransition { get; set; }
        bool hasCellVoltHi { get; set; }
        bool hasCellVoltPause { get; set; }
        bool hasCellVoltLimPower { get; set; }
        bool hasCellTempLo { get; set; }
        bool hasCellTempHi { get; set; }
        bool hasAmbientTempLo { get; set; }
        bool hasAmbientTempHi { get; set; }
        bool hasSupplyVoltHi { get; set; }
        bool hasSupplyVoltPause { get; set; }
        bool hasShuntVoltHi { get; set; }
        bool hasShuntVoltPause { get; set; }
        bool hasShuntVoltLimPower { get; set; }
        bool hasFluidFlowActive { get; set; }
        bool hasShuntSocHi { get; set; }
        bool hasShuntSocPause { get; set; }
        bool hasCellsAboveInitalBypass { get; set; }
        bool hasCellsAboveFinalBypass { get; set; }
        bool hasCellsInBypass { get; set; }
        bool hasBypassComplete { get; set; }
        bool hasBypassTempRelief { get; set; }
        bool hasBypassSessionLo { get; set; }
        PlcPowerRates AltPowerRateState { get; set; }
        bool TxBypassExtra { get; set; }
        /// <summary>
        /// IsBattOkState, Dischg_IsOnState and Dischg_IsLimPower repeat, by name and type, flags
        /// from IControlCriticalStatusSchema and IControlDischargeStatusSchema, so one record
        /// carries state from both.
        /// </summary>
        bool IsBattOkState { get; set; }
        bool Dischg_IsOnState { get; set; }
        bool Dischg_IsLimPower { get; set; }
        /// <summary>
        /// Most outputs and inputs are bool on/off values. Input5_SigIn, OutputPwm1 and OutputPwm2
        /// are ushort, so each holds a number from 0 to 65535 rather than a single state.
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
