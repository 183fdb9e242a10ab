/*
 * Copies and compares thermal settings that are split into a cooling group and a heating group.
 * Each group has its own mode, start and stop intervals, trigger temperatures, cutouts and Monitor
 * switches, and only the cooling group has MonitorInBypass. Copy moves both groups (ten cooling
 * and nine heating values) and then SetupVers, while EqualTo compares the same nineteen values and
 * leaves SetupVers out. The groups are handled independently, so the target ends with cooling and
 * heating limits that overlap exactly as the source holds them.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlThermalSetupExtension
    {
        public static void Copy(this IControlThermalSetupSchema target, IControlThermalSetupSchema source)

        {
            // All cooling values are written before any heating value. If a setter throws midway,
            // the target may hold new cooling values alongside old heating ones.
            target.ControlModeCool          = source.ControlModeCool;
            target.StartTimerIntervalCool   = source.StartTimerIntervalCool;
            target.StopTimerIntervalCool    = source.StopTimerIntervalCool;
            target.HiCellTemp               = source.HiCellTemp;
            target.HiAmbientTemp            = source.HiAmbientTemp;
            target.LoCellTempCutout         = source.LoCellTempCutout;
            target.LoAmbientCutout          = source.LoAmbientCutout;
            target.MonitorHiCellTemp        = source.MonitorHiCellTemp;
            target.MonitorHiAmbient         = source.MonitorHiAmbient;
            target.MonitorInBypass          = source.MonitorInBypass;

            target.ControlModeHeat          = source.ControlModeHeat;  
            target.StartTimerIntervalHeat   = source.StartTimerIntervalHeat;   
            target.StopTimerIntervalHeat    = source.StopTimerIntervalHeat;   
            target.LoCellTemp               = source.LoCellTemp;  
            target.LoAmbientTemp            = source.LoAmbientTemp;   
            target.HiCellTempCutout         = source.HiCellTempCutout;    
            target.HiAmbientCutout          = source.HiAmbientCutout;    
            target.MonitorLoCellTemp        = source.MonitorLoCellTemp;   
            target.MonitorLoAmbient         = source.MonitorLoAmbient;   

            // SetupVers is copied last and is not compared by EqualTo.
            target.SetupVers                = source.SetupVers;
        }
        /// <summary>
        /// Returns false at the first of the nineteen comparisons that differs; a change only in
        /// MonitorLoAmbient is found at the last one.
        /// </summary>
        public static bool EqualTo(this IControlThermalSetupSchema target, IControlThermalSetupSchema source)
        {
            // rtr stays true only when all nineteen cooling and heating values match.
            bool rtr = true;
            if ((target.ControlModeCool != source.ControlModeCool) ||
                (target.StartTimerIntervalCool != source.StartTimerIntervalCool) ||
                (target.StopTimerIntervalCool != source.StopTimerIntervalCool) ||
                (target.HiCellTemp != source.HiCellTemp) ||
                (target.HiAmbientTemp != source.HiAmbientTemp) ||
                (target.LoCellTempCutout != source.LoCellTempCutout) ||
                (target.LoAmbientCutout != source.LoAmbientCutout) ||
                (target.MonitorHiCellTemp != source.MonitorHiCellTemp) ||
                (target.MonitorHiAmbient != source.MonitorHiAmbient) ||
                (target.MonitorInBypass != source.MonitorInBypass) ||
                (target.ControlModeHeat != source.ControlModeHeat) ||
                (target.StartTimerIntervalHeat != source.StartTimerIntervalHeat) ||
                (target.StopTimerIntervalHeat != source.StopTimerIntervalHeat) ||
                (target.LoCellTemp != source.LoCellTemp) ||
                (target.LoAmbientTemp != source.LoAmbientTemp) ||
                (target.HiCellTempCutout != source.HiCellTempCutout) ||
                (target.HiAmbientCutout != source.HiAmbientCutout) ||
                (target.MonitorLoCellTemp != source.MonitorLoCellTemp) ||
                (target.MonitorLoAmbient != source.MonitorLoAmbient))
            {
                rtr = false;
            }
            return rtr;
        }
    }
}
