/*
 * Status snapshot for one shunt: volt, amp and power readings, temperature, SoC, capacity and
 * duration estimates, recal flags, poll mode and status, link tick counters, and the same identity
 * fields found in IShuntDeviceSchema. It keeps two receive times, CollectRxTime1 and
 * CollectRxTime2, instead of the single CollectRxTime used by ISetupSchema.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IShuntStatusSchema
    {
        decimal Amp { get; set; }

        /// <summary>
        /// Celcius is an sbyte, so it holds whole numbers from -128 to 127 only.
        /// </summary>
        sbyte Celcius { get; set; }

        DateTime CollectRxTime1 { get; set; }

        DateTime CollectRxTime2 { get; set; }

        /// <summary>
        /// Both duration estimates are ushort, so each is limited to the range 0 to 65535.
        /// </summary>
        ushort EstDurationToEmptymins { get; set; }

        ushort EstDurationToFullmins { get; set; }

        bool HasShuntHiSocRecal { get; set; }

        bool HasShuntLoSocRecal { get; set; }

        bool HasShuntOkSocRange { get; set; }

        bool HasShuntSocCountHi { get; set; }

        bool HasShuntSocCountLo { get; set; }

        uint ManuCode { get; set; }

        decimal NomCapacityToEmpty_mVAh { get; set; }

        decimal NomCapacityToEmpty { get; set; }

        decimal NomCapacityToFull { get; set; }

        ushort PartNum { get; set; }

        string Pns1 { get; set; }

        string Pns2 { get; set; }

        ShuntPollerModes PollerMode { get; set; }

        decimal RecentCharge_mAhAvg { get; set; }

        decimal RecentDischg_mAhAvg { get; set; }

        decimal RecentNett_mAh { get; set; }

        /// <summary>
        /// The Rx and Tx tick counters are plain settable ushort values, with the same 0 to 65535
        /// range.
        /// </summary>
        ushort RxCmdTicks { get; set; }

        ushort RxUnknownTicks { get; set; }

        ushort RxErrorTicks { get; set; }

        uint SerialNo { get; set; }

        decimal SoC { get; set; }

        ShuntStatuses Status { get; set; }

        ushort TxCmdTicks { get; set; }

        ushort UartRxIdle { get; set; }

        ushort statusVolt { get; set; }

        ushort VersCode { get; set; }

        decimal Volt { get; set; }

        decimal PowerVA { get; set; }
    }
}
