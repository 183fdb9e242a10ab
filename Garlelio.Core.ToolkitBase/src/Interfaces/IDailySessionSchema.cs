/*
 * Declares a session record with StartTime and FinishTime, a critical-event count, band elapsed
 * arrays, min and max pairs, and peak and cumulative totals in Ah and kWh.
 * IDailySessionHistorySchema names its temperature extremes MinThermal and MaxThermal where this
 * record uses MinReportedTemp and MaxReportedTemp, and it has no kWh totals. Copying between the
 * two therefore needs explicit mapping.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IDailySessionSchema
    {
        DateTime StartTime { get; set; }
        DateTime FinishTime { get; set; }
        ushort CriticalEvents { get; set; }
        ushort[] SocBandElapsed { get; set; }
        ushort[] ThermalBandElapsed { get; set; }
        decimal MinCellVolt { get; set; }
        decimal MaxCellVolt { get; set; }
        decimal MinSupplyVolt { get; set; }
        decimal MaxSupplyVolt { get; set; }
        sbyte MinReportedTemp { get; set; }
        sbyte MaxReportedTemp { get; set; }
        decimal MinShuntVolt { get; set; }
        decimal MaxShuntVolt { get; set; }
        decimal MinShuntSoc { get; set; }
        decimal MaxShuntSoc { get; set; }
        decimal ShuntPeakCharge { get; set; }
        decimal ShuntPeakDischg { get; set; }
        decimal CumulShuntAhCharge { get; set; }
        decimal CumulShuntAhDischg { get; set; }
        decimal CumulShuntkWhCharge { get; set; }
        decimal CumulShuntkWhDischg { get; set; }
    }
}
