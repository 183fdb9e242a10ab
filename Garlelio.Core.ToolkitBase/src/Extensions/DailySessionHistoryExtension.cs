/*
 * Copies one daily session history entry onto another. Compared with DailySessionExtension's copy,
 * it adds ID and a single Time in place of start and finish times, uses MinThermal and MaxThermal
 * for temperature, and leaves out the kWh totals. It copies the two eight-slot band arrays by
 * index and ends with CollectRxTime.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class DailySessionHistoryExtension
    {        
        public static void Copy(this IDailySessionHistorySchema target, IDailySessionHistorySchema source)
        {
            target.ID              = source.ID;
            target.Time            = source.Time;
            target.CriticalEvents  = source.CriticalEvents;
            target.MinCellVolt     = source.MinCellVolt;  
            target.MaxCellVolt     = source.MaxCellVolt;
            target.MinSupplyVolt   = source.MinSupplyVolt;
            target.MaxSupplyVolt   = source.MaxSupplyVolt;
            target.MinThermal = source.MinThermal;
            target.MaxThermal = source.MaxThermal;

            target.MinShuntVolt     = source.MinShuntVolt;
            target.MaxShuntVolt     = source.MaxShuntVolt;
            target.MinShuntSoc      = source.MinShuntSoc;
            target.MaxShuntSoc      = source.MaxShuntSoc;
            target.ShuntPeakCharge  = source.ShuntPeakCharge;
            target.ShuntPeakDischg  = source.ShuntPeakDischg;
            target.CumulShuntAhCharge = source.CumulShuntAhCharge;
            target.CumulShuntAhDischg = source.CumulShuntAhDischg;

            // Each slot is written by index into the target's existing array, so the array object
            // is kept; an array shorter than 8 on either side throws IndexOutOfRangeException
            // after the fields above are already written.
            target.ThermalBandElapsed[0] = source.ThermalBandElapsed[0];
            target.ThermalBandElapsed[1] = source.ThermalBandElapsed[1];
            target.ThermalBandElapsed[2] = source.ThermalBandElapsed[2];
            target.ThermalBandElapsed[3] = source.ThermalBandElapsed[3];
            target.ThermalBandElapsed[4] = source.ThermalBandElapsed[4];
            target.ThermalBandElapsed[5] = source.ThermalBandElapsed[5];
            target.ThermalBandElapsed[6] = source.ThermalBandElapsed[6];
            target.ThermalBandElapsed[7] = source.ThermalBandElapsed[7];

            // The SoC bands follow the thermal bands here, the reverse of DailySessionExtension's
            // order, which has no effect because each slot is independent.
            target.SocBandElapsed[0] = source.SocBandElapsed[0];
            target.SocBandElapsed[1] = source.SocBandElapsed[1];
            target.SocBandElapsed[2] = source.SocBandElapsed[2];
            target.SocBandElapsed[3] = source.SocBandElapsed[3];
            target.SocBandElapsed[4] = source.SocBandElapsed[4];
            target.SocBandElapsed[5] = source.SocBandElapsed[5];
            target.SocBandElapsed[6] = source.SocBandElapsed[6];
            target.SocBandElapsed[7] = source.SocBandElapsed[7];
            // CollectRxTime is only written if both band arrays copied without error.
            target.CollectRxTime = source.CollectRxTime;
        }        
    }
}
