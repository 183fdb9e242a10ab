/*
 * Declares one stored daily record: times, an ID, a critical-event count, min and max readings,
 * peak and cumulative values, and two ushort arrays of band elapsed values. hasData is the only
 * get-only member, so it cannot be assigned through this interface. The lengths of the two arrays
 * are not fixed here.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IDailySessionHistorySchema
    {
        DateTime CollectRxTime { get; set; }
        ushort CriticalEvents { get; set; }
        decimal CumulShuntAhCharge { get; set; }
        decimal CumulShuntAhDischg { get; set; }
        bool hasData { get; }
        ushort ID { get; set; }
        decimal MaxCellVolt { get; set; }
        decimal MaxShuntSoc { get; set; }
        decimal MaxShuntVolt { get; set; }
        decimal MaxSupplyVolt { get; set; }
        sbyte MaxThermal { get; set; }
        decimal MinCellVolt { get; set; }
        decimal MinShuntSoc { get; set; }
        decimal MinShuntVolt { get; set; }
        decimal MinSupplyVolt { get; set; }
        sbyte MinThermal { get; set; }
        decimal ShuntPeakCharge { get; set; }
        decimal ShuntPeakDischg { get; set; }
        DateTime Time { get; set; }
        ushort[] SocBandElapsed { get; set; }
        ushort[] ThermalBandElapsed { get; set; }
    }
}
