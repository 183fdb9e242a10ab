/*
 * Copies a daily session summary from one IDailySessionSchema onto another: start and finish
 * times, critical events, min and max cell, supply, temperature and shunt readings, shunt peaks
 * and cumulative Ah and kWh totals, and two eight-slot elapsed-time arrays.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class DailySessionExtension
    {        
        /// <summary>
        /// Writes into the target in place; a null argument throws before any field is copied.
        /// </summary>
        public static void Copy(this IDailySessionSchema target, IDailySessionSchema source)
        {
            target.StartTime       = source.StartTime;
            target.FinishTime      = source.FinishTime;
            target.CriticalEvents  = source.CriticalEvents;
            target.MinCellVolt     = source.MinCellVolt;  
            target.MaxCellVolt     = source.MaxCellVolt;
            target.MinSupplyVolt   = source.MinSupplyVolt;
            target.MaxSupplyVolt   = source.MaxSupplyVolt;
            target.MinReportedTemp = source.MinReportedTemp;
            target.MaxReportedTemp = source.MaxReportedTemp;

            target.MinShuntVolt     = source.MinShuntVolt;
            target.MaxShuntVolt     = source.MaxShuntVolt;
            target.MinShuntSoc      = source.MinShuntSoc;
            target.MaxShuntSoc      = source.MaxShuntSoc;
            target.ShuntPeakCharge  = source.ShuntPeakCharge;
            target.ShuntPeakDischg  = source.ShuntPeakDischg;
            target.CumulShuntAhCharge = source.CumulShuntAhCharge;
            target.CumulShuntAhDischg = source.CumulShuntAhDischg;
            target.CumulShuntkWhCharge = source.CumulShuntkWhCharge;
            target.CumulShuntkWhDischg = source.CumulShuntkWhDischg;
            // Array.Copy fills the target's existing arrays and does not replace them, so both
            // arrays on each side must hold at least 8 elements or it throws, and by then every
            // scalar field has already been overwritten.
            Array.Copy(source.SocBandElapsed, target.SocBandElapsed, 8);
            Array.Copy(source.ThermalBandElapsed, target.ThermalBandElapsed, 8);
        }        
    }
}
