/*
 * Declares a settable setup with a ControlStripCycleModes mode, two Monitor flags each beside a
 * decimal low threshold, three uint intervals and a version number. Because the intervals are
 * uint, they cannot be negative.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlStripCycleSetupSchema
    {
        decimal CellVoltLo { get; set; }
        ControlStripCycleModes ControlMode { get; set; }
        bool MonitorCellVoltLo { get; set; }
        bool MonitorShuntVoltLo { get; set; }
        decimal ShuntVoltLo { get; set; }
        uint StartTimerInterval { get; set; }
        uint ResumeDelayInterval { get; set; }
        uint MinElapsedInterval { get; set; }
        ushort SetupVers { get; set; }
    }
}
