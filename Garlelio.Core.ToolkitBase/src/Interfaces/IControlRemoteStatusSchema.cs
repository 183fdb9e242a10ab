/*
 * Holds settable remote status: an OpState from CanbusOpStates, five ushort tick counters, and
 * parallel Charge_ and Discharge_ groups. Each group pairs Target values with Actual readings, a
 * receive time and two uint flag words. No logic is declared, so counters, times and flags reflect
 * only what writers store.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlRemoteStatusSchema
    {
        CanbusOpStates OpState { get; set; }
        /// <summary>
        /// The tick counters are ushort, and C# arithmetic is unchecked by default, so incrementing
        /// one past 65535 wraps it to 0. Code comparing successive counts should allow for that
        /// wrap.
        /// </summary>
        ushort RxStatusTicks { get; set; }
        ushort RxUnknownTicks { get; set; }
        ushort RxErrorTicks { get; set; }
        ushort RxCmdTicks { get; set; }
        ushort TxCmdTicks { get; set; }

        ushort Charge_TargetVolt { get; set; }
        ushort Charge_TargetAmp { get; set; }
        ushort Charge_TargetVA { get; set; }
        ushort Charge_ActualVolt { get; set; }
        ushort Charge_ActualAmp { get; set; }
        ushort Charge_ActualVA { get; set; }
        sbyte Charge_ActualCelcius { get; set; }
        /// <summary>
        /// DateTime is a value type, so a receive time that was never set reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        DateTime Charge_ActualRxTime { get; set; }
        uint Charge_ActualFlag1 { get; set; }
        uint Charge_ActualFlag2 { get; set; }

        ushort Discharge_TargetVolt { get; set; }
        ushort Discharge_TargetAmp { get; set; }
        ushort Discharge_TargetVA { get; set; }
        ushort Discharge_ActualVolt { get; set; }
        ushort Discharge_ActualAmp { get; set; }
        ushort Discharge_ActualVA { get; set; }
        sbyte Discharge_ActualCelcius { get; set; }
        DateTime Discharge_ActualRxTime { get; set; }
        uint Discharge_ActualFlag1 { get; set; }
        uint Discharge_ActualFlag2 { get; set; }


    }
}
