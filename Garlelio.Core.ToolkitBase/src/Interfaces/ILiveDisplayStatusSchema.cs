/*
 * Snapshot read by a live status display: operating and auth modes, broadcast and per-function on
 * and limit flags, cell voltage and temperature min/max/avg, shunt voltage, current, power and
 * state of charge, capacity and daily energy totals, setup versions and tick counters. It extends
 * IDataSchema, so an implementer must also satisfy that contract.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ILiveDisplayStatusSchema : IDataSchema
    {
        /// <summary>
        /// HeartbeatRxTime is nullable, unlike DeviceTime, so it can hold no value at all. Readers
        /// must handle null before using it.
        /// </summary>
        DateTime? HeartbeatRxTime { get; set; }

        SysOpStates OpState { get; set; }
        SysAuthModes AuthMode { get; set; }

        bool IsActiveBroadcast { get; set; }

        bool Critical_IsBattOkState { get; set; }
        bool Critical_IsTransition { get; set; }
        bool Critical_IsCriticalPrecharge { get; set; }

        bool Thermal_IsOnStateHeat { get; set; }
        bool Thermal_IsOnStateCool { get; set; }

        bool Charge_IsOnState { get; set; }
        bool Charge_IsLimPower { get; set; }

        bool Dischg_IsOnState { get; set; }
        bool Dischg_IsLimPower { get; set; }

        bool Charge_hasCellsInBypass { get; set; }
        bool Charge_hasBypassTempRelief { get; set; }

        decimal MinCellVolt { get; set; }
        decimal MaxCellVolt { get; set; }
        decimal AvgCellVolt { get; set; }

        sbyte MinCellTemp { get; set; }
        sbyte MaxCellTemp { get; set; }
        sbyte AvgCellTemp { get; set; }

        byte NumOfCellsInBypass { get; set; }

        decimal Shunt_Volt { get; set; }
        decimal Shunt_Amp { get; set; }
        decimal Shunt_PowerVA { get; set; }
        decimal Shunt_SocHiRes { get; set; }

        decimal NomCapacityToEmpty_mVAh { get; set; }
        decimal DailyCumulShuntkWhCharge { get; set; }
        decimal DailyCumulShuntkWhDischg { get; set; }

        /// <summary>
        /// CriticalEvents is a single byte, so it holds 0–255.
        /// </summary>
        byte CriticalEvents { get; set; }

        DateTime DeviceTime { get; set; }

        ushort SetupVersGlobal { get; set; }
        ushort SetupVersLifetime { get; set; }

        /// <summary>
        /// The five Diff...Ticks counters are ushort, each limited to 0–65535.
        /// </summary>
        ushort DiffBypassTicks { get; set; }
        ushort DiffTempTicks { get; set; }
        ushort DiffVoltTicks { get; set; }
        ushort DiffLogicTicks { get; set; }
        ushort DiffParamTicks { get; set; }

        byte MqttPollRxToken { get; set; }

    }
}
