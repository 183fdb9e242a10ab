/*
 * Copies and compares strip-cycle settings: the mode, the start, resume-delay and minimum-elapsed
 * intervals, and the low cell and shunt voltage thresholds with their Monitor switches. Copy moves
 * these eight plus SetupVers. EqualTo compares the eight and returns true only if none differ, so
 * a change to SetupVers alone does not make two setups unequal.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlStripCycleSetupExtension
    {
        public static void Copy(this IControlStripCycleSetupSchema target, IControlStripCycleSetupSchema source)
        {
            target.ControlMode = source.ControlMode;
            target.StartTimerInterval = source.StartTimerInterval;
            target.ResumeDelayInterval = source.ResumeDelayInterval;
            target.MinElapsedInterval = source.MinElapsedInterval;

            target.MonitorCellVoltLo = source.MonitorCellVoltLo;
            target.MonitorShuntVoltLo = source.MonitorShuntVoltLo;
            target.CellVoltLo = source.CellVoltLo;
            target.ShuntVoltLo = source.ShuntVoltLo;

            target.SetupVers = source.SetupVers;
        }
        /// <summary>
        /// The condition stops at the first mismatch, so if ControlMode differs the other seven
        /// properties are never read.
        /// </summary>
        public static bool EqualTo(this IControlStripCycleSetupSchema target, IControlStripCycleSetupSchema source)
        {
            bool rtr = true;
            if ((source.ControlMode != target.ControlMode) ||
                (source.StartTimerInterval != target.StartTimerInterval) ||
                (source.ResumeDelayInterval != target.ResumeDelayInterval) ||
                (source.MinElapsedInterval != target.MinElapsedInterval) ||

                (source.MonitorCellVoltLo != target.MonitorCellVoltLo) ||
                (source.MonitorShuntVoltLo != target.MonitorShuntVoltLo) ||
                (source.CellVoltLo != target.CellVoltLo) ||
                (source.ShuntVoltLo != target.ShuntVoltLo))
            {
                rtr = false;
            }
            return rtr;
        }
    }
}
