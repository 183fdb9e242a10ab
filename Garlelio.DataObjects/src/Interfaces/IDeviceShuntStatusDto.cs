/*
 * Declares the live status of a shunt. It holds the poller mode and status enums, current volt,
 * amp, power, temperature and SoC, and ushort receive and transmit tick counters. It also holds
 * flags for the Soc recalibration and count ranges, and capacity remaining to full and to empty.
 * Estimated durations and recent charge, discharge and net averages follow, and the device
 * identity closes the list: serial, ManuCode, part number, version code and two Pns strings.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceShuntStatusDto
{
    ShuntPollerModes PollerMode { get; set; }
    ShuntStatuses Status { get; set; }
    decimal Volt { get; set; }
    decimal Amp { get; set; }
    decimal PowerVA { get; set; }
    /// <summary>
    /// Celcius is an sbyte, unlike the decimal Volt, Amp, PowerVA and SoC readings.
    /// </summary>
    sbyte Celcius { get; set; }
    decimal SoC { get; set; }
    ushort RxCmdTicks { get; set; }
    ushort RxUnknownTicks { get; set; }
    ushort RxErrorTicks { get; set; }
    ushort TxCmdTicks { get; set; }
    ushort UartRxIdle { get; set; }
    ushort StatusVolt { get; set; }
    bool HasShuntLoSocRecal { get; set; }
    bool HasShuntHiSocRecal { get; set; }
    bool HasShuntOkSocRange { get; set; }
    bool HasShuntSocCountHi { get; set; }
    bool HasShuntSocCountLo { get; set; }
    decimal NomCapacityToFull { get; set; }
    decimal NomCapacityToEmpty { get; set; }
    decimal NomCapacityToEmpty_mVAh { get; set; }
    /// <summary>
    /// Both duration estimates are ushort minutes. The largest value that fits is 65535 minutes,
    /// about 45.5 days.
    /// </summary>
    ushort EstDurationToFullmins { get; set; }
    ushort EstDurationToEmptymins { get; set; }
    decimal RecentCharge_mAhAvg { get; set; }
    decimal RecentDischg_mAhAvg { get; set; }
    decimal RecentNett_mAh { get; set; }
    uint SerialNo { get; set; }
    uint ManuCode { get; set; }
    ushort PartNum { get; set; }
    ushort VersCode { get; set; }
    string Pns1 { get; set; }
    string Pns2 { get; set; }
}
