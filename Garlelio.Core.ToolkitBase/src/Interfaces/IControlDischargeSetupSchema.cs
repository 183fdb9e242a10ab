/*
 * Declares a settable setup record of flags, thresholds, timer intervals, a ControlDischgModes
 * mode and a version number, and adds no logic or range checks. Each Monitor- flag sits beside a
 * matching threshold, and several thresholds pair with a Resume value. The interface enforces none
 * of these pairings or any order between the values, so that is left to implementers and callers.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlDischargeSetupSchema
    {
        bool AllowLimPowerStage { get; set; }
        bool PauseWhenCriticalOff { get; set; }
        bool RemoteAmpOffUseNonZero { get; set; }
        /// <summary>
        /// Temperature thresholds are sbyte, so they range from -128 to 127 in whole units. Voltage
        /// and Soc values are decimal, which holds fractional values exactly.
        /// </summary>
        sbyte AmbientTempHi { get; set; }
        sbyte AmbientTempLo { get; set; }
        sbyte CellTempHi { get; set; }
        sbyte CellTempLo { get; set; }
        decimal CellVoltLimPower { get; set; }
        decimal CellVoltLo { get; set; }
        decimal CellVoltResume { get; set; }
        ControlDischgModes ControlMode { get; set; }
        bool MonitorAmbientHi { get; set; }
        bool MonitorAmbientLo { get; set; }
        bool MonitorCellTempHi { get; set; }
        bool MonitorCellTempLo { get; set; }
        bool MonitorCellVoltLo { get; set; }
        bool MonitorShuntSocLo { get; set; }
        bool MonitorShuntVoltLo { get; set; }
        bool MonitorSupplyLo { get; set; }
        decimal ShuntSocLo { get; set; }
        decimal ShuntSocResume { get; set; }
        decimal ShuntVoltLimPower { get; set; }
        decimal ShuntVoltLo { get; set; }
        decimal ShuntVoltResume { get; set; }
        /// <summary>
        /// The timer intervals are uint, so a negative interval cannot be stored; zero can be
        /// stored, and how it is treated is up to the code that reads it.
        /// </summary>
        uint StartTimerInterval { get; set; }
        uint StopTimerInterval { get; set; }
        decimal SupplyVoltLo { get; set; }
        decimal SupplyVoltResume { get; set; }
        ushort SetupVers { get; set; }

    }
}
