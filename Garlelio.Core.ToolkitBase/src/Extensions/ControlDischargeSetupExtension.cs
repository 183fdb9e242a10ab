/*
 * Copies and compares discharge-limit settings between two IControlDischargeSetupSchema instances.
 * Copy assigns the mode and timer values, the seven Monitor* switches, the fourteen threshold
 * values and finally SetupVers. EqualTo checks the same 27 properties without SetupVers and
 * returns true only if none differ. Both methods list the properties in the same groups and order,
 * which makes it easy to confirm that a property added to one has also been added to the other.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    //Discharge limit behavior
    public static class ControlDischargeSetupExtension
    {
        /// <summary>
        /// Copy writes into the receiver and only reads the argument, so saved.Copy(edited) makes
        /// saved match edited for every listed property.
        /// </summary>
        public static void Copy(this IControlDischargeSetupSchema target, IControlDischargeSetupSchema source)
        {
            target.ControlMode = source.ControlMode;
            target.StartTimerInterval = source.StartTimerInterval;
            target.StopTimerInterval = source.StopTimerInterval;
            target.AllowLimPowerStage = source.AllowLimPowerStage;
            target.PauseWhenCriticalOff = source.PauseWhenCriticalOff;
            target.RemoteAmpOffUseNonZero = source.RemoteAmpOffUseNonZero;

            target.MonitorCellVoltLo = source.MonitorCellVoltLo;
            target.MonitorCellTempLo = source.MonitorCellTempLo;
            target.MonitorCellTempHi = source.MonitorCellTempHi;
            target.MonitorAmbientLo = source.MonitorAmbientLo;
            target.MonitorAmbientHi = source.MonitorAmbientHi;
            target.MonitorSupplyLo = source.MonitorSupplyLo;
            target.MonitorShuntSocLo = source.MonitorShuntSocLo;

            // Each threshold is copied as it is. The Lo, Resume and LimPower values for the same
            // quantity are not checked against each other, so the target gets whatever ordering
            // the source holds.
            target.CellVoltLo = source.CellVoltLo;
            target.CellVoltResume = source.CellVoltResume;
            target.CellVoltLimPower = source.CellVoltLimPower;
            target.CellTempLo = source.CellTempLo;
            target.CellTempHi = source.CellTempHi;
            target.AmbientTempLo = source.AmbientTempLo;
            target.AmbientTempHi = source.AmbientTempHi;
            target.SupplyVoltLo = source.SupplyVoltLo;
            target.SupplyVoltResume = source.SupplyVoltResume;
            target.ShuntVoltLo = source.ShuntVoltLo;
            target.ShuntVoltResume = source.ShuntVoltResume;
            target.ShuntVoltLimPower = source.ShuntVoltLimPower;
            target.ShuntSocLo = source.ShuntSocLo;
            target.ShuntSocResume = source.ShuntSocResume;

            // SetupVers is copied but is not part of EqualTo, so two setups that differ only in
            // SetupVers compare equal.
            target.SetupVers = source.SetupVers;
        }
        /// <summary>
        /// The chained || stops at the first mismatch. If ControlMode differs, the remaining 26
        /// comparisons are skipped and the method returns false.
        /// </summary>
        public static bool EqualTo(this IControlDischargeSetupSchema target, IControlDischargeSetupSchema source)
        {
            // rtr stays true only when every comparison in the condition finds equal values.
            bool rtr = true;
            if ((target.ControlMode                   != source.ControlMode)       ||
                (target.StartTimerInterval            != source.StartTimerInterval) ||
                (target.StopTimerInterval             != source.StopTimerInterval) ||
                (target.AllowLimPowerStage            != source.AllowLimPowerStage) ||
                (target.PauseWhenCriticalOff          != source.PauseWhenCriticalOff) ||
                (target.RemoteAmpOffUseNonZero        != source.RemoteAmpOffUseNonZero) ||
                (target.MonitorCellVoltLo             != source.MonitorCellVoltLo) ||
                (target.MonitorCellTempLo             != source.MonitorCellTempLo) ||
                (target.MonitorCellTempHi             != source.MonitorCellTempHi) ||
                (target.MonitorAmbientLo              != source.MonitorAmbientLo) ||
                (target.MonitorAmbientHi              != source.MonitorAmbientHi) ||
                (target.MonitorSupplyLo               != source.MonitorSupplyLo) ||
                (target.MonitorShuntSocLo             != source.MonitorShuntSocLo) ||
                (target.CellVoltLo                    != source.CellVoltLo) ||
                (target.CellVoltResume                != source.CellVoltResume) ||
                (target.CellVoltLimPower              != source.CellVoltLimPower) ||
                (target.CellTempLo                    != source.CellTempLo) ||
                (target.CellTempHi                    != source.CellTempHi) ||
                (target.AmbientTempLo                 != source.AmbientTempLo) ||
                (target.AmbientTempHi                 != source.AmbientTempHi) ||
                (target.SupplyVoltLo                  != source.SupplyVoltLo) ||
                (target.SupplyVoltResume              != source.SupplyVoltResume) ||
                (target.ShuntVoltLo                   != source.ShuntVoltLo) ||
                (target.ShuntVoltResume               != source.ShuntVoltResume) ||
                (target.ShuntVoltLimPower             != source.ShuntVoltLimPower) ||
                (target.ShuntSocLo                    != source.ShuntSocLo) ||
                (target.ShuntSocResume                != source.ShuntSocResume))
            {
                rtr = false;
            }
            return rtr;
        }
    }
}
