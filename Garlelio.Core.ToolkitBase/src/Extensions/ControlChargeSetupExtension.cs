/*
 * Keeps two charge-control setups in step. Copy writes each charge-control setting and SetupVers
 * from source into target. EqualTo reports whether the two agree on those same settings, leaving
 * out SetupVers. Both walk the settings in the same grouped order: mode and timers, stage and
 * pause options, remote amp and volt options, Allow and Monitor switches, completion-resume
 * conditions, bypass thresholds, then the cell, ambient, supply and shunt limits. There is no
 * WhatIsDifferent here, so a caller learns that two setups differ but not which setting.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlChargeSetupExtension
    {
        /// <summary>
        /// Only target is written, through its setters, and source is only read. Null arguments
        /// throw NullReferenceException at the first access. Because EqualTo skips SetupVers,
        /// target.EqualTo(source) is true after this call, provided each setter stores the value it
        /// is given.
        /// </summary>
        public static void Copy(this IControlChargeSetupSchema target, IControlChargeSetupSchema source)
        {
            target.ControlMode = source.ControlMode;

            target.StartTimerInterval = source.StartTimerInterval;
            target.StopTimerInterval = source.StopTimerInterval;
            target.AllowLimPowerStage = source.AllowLimPowerStage;
            target.PauseWhenCriticalOff = source.PauseWhenCriticalOff;
            target.IgnoreBypassRelief = source.IgnoreBypassRelief;

            target.RemoteAmpOffUseNonZero = source.RemoteAmpOffUseNonZero;
            target.RemoteAmpOffUseNormal = source.RemoteAmpOffUseNormal;
            target.RemoteVoltUseDynamic = source.RemoteVoltUseDynamic;

            target.AllowBypassLimPower = source.AllowBypassLimPower;
            target.AllowBypassComplete = source.AllowBypassComplete;
            target.AllowBypassSession = source.AllowBypassSession;
            target.AllowBypassCellVolt = source.AllowBypassCellVolt;
            target.MonitorCellVoltHi = source.MonitorCellVoltHi;
            target.MonitorCellTempLo = source.MonitorCellTempLo;
            target.MonitorCellTempHi = source.MonitorCellTempHi;
            target.MonitorAmbientLo = source.MonitorAmbientLo;
            target.MonitorAmbientHi = source.MonitorAmbientHi;
            target.MonitorSupplyHi = source.MonitorSupplyHi;
            target.MonitorShuntVoltHi = source.MonitorShuntVoltHi;
            target.MonitorShuntSocHi = source.MonitorShuntSocHi;

            // The completion-resume settings are copied as a group of three, so the target takes
            // the source's whole resume condition rather than a mix of old and new parts.
            target.CompleteResumeCellVolt = source.CompleteResumeCellVolt;
            target.CompleteResumeShuntSoc = source.CompleteResumeShuntSoc;
            target.CompleteResumeMinInterval = source.CompleteResumeMinInterval;

            target.InitalBypassVolt = source.InitalBypassVolt;
            target.InitalBypassAmp = source.InitalBypassAmp;
            target.FinalBypassAmp = source.FinalBypassAmp;
            target.BypassSessionLo = source.BypassSessionLo;

            target.CellVoltHi = source.CellVoltHi;
            target.CellVoltResume = source.CellVoltResume;
            target.CellVoltLimPower = source.CellVoltLimPower;
            target.CellTempLo = source.CellTempLo;
            target.CellTempHi = source.CellTempHi;
            target.AmbientTempLo = source.AmbientTempLo;
            target.AmbientTempHi = source.AmbientTempHi;
            target.SupplyVoltHi = source.SupplyVoltHi;
            target.SupplyVoltResume = source.SupplyVoltResume;
            target.ShuntVoltHi = source.ShuntVoltHi;
            target.ShuntVoltResume = source.ShuntVoltResume;
            target.ShuntVoltLimPower = source.ShuntVoltLimPower;
            target.ShuntSocHi = source.ShuntSocHi;
            target.ShuntSocResume = source.ShuntSocResume;

            // Copied last, and the only copied property that EqualTo does not compare.
            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns true only when every listed property matches; the || chain stops at the first
        /// mismatch. The comparison lists the properties in the same order Copy writes them. A
        /// property added to Copy but not here would be copied yet never compared, so both lists
        /// have to change together.
        /// </summary>
        public static bool EqualTo(this IControlChargeSetupSchema target, IControlChargeSetupSchema source)
        {
            // Starts true and is cleared only by the condition below, leaving one return statement
            // for the result.
            var equal = true;
            // The blank lines inside the condition mirror the groups in Copy and have no effect on
            // evaluation.
            if ((target.ControlMode != source.ControlMode) ||

                (target.StartTimerInterval != source.StartTimerInterval) ||
                (target.StopTimerInterval != source.StopTimerInterval) ||

                (target.AllowLimPowerStage != source.AllowLimPowerStage) ||
                (target.PauseWhenCriticalOff != source.PauseWhenCriticalOff) ||
                (target.IgnoreBypassRelief != source.IgnoreBypassRelief) ||

                (target.RemoteAmpOffUseNonZero != source.RemoteAmpOffUseNonZero) ||
                (target.RemoteAmpOffUseNormal != source.RemoteAmpOffUseNormal) ||
                (target.RemoteVoltUseDynamic != source.RemoteVoltUseDynamic) ||

                (target.AllowBypassLimPower != source.AllowBypassLimPower) ||
                (target.AllowBypassComplete != source.AllowBypassComplete) ||
                (target.AllowBypassSession != source.AllowBypassSession) ||
                (target.AllowBypassCellVolt != source.AllowBypassCellVolt) ||
                (target.MonitorCellVoltHi != source.MonitorCellVoltHi) ||
                (target.MonitorCellTempLo != source.MonitorCellTempLo) ||
                (target.MonitorCellTempHi != source.MonitorCellTempHi) ||
                (target.MonitorAmbientLo != source.MonitorAmbientLo) ||
                (target.MonitorAmbientHi != source.MonitorAmbientHi) ||
                (target.MonitorSupplyHi != source.MonitorSupplyHi) ||
                (target.MonitorShuntVoltHi != source.MonitorShuntVoltHi) ||
                (target.MonitorShuntSocHi != source.MonitorShuntSocHi) ||

                (target.CompleteResumeCellVolt != source.CompleteResumeCellVolt) ||
                (target.CompleteResumeShuntSoc != source.CompleteResumeShuntSoc) ||
                (target.CompleteResumeMinInterval != source.CompleteResumeMinInterval) ||

                (target.InitalBypassVolt != source.InitalBypassVolt) ||
                (target.InitalBypassAmp != source.InitalBypassAmp) ||
                (target.FinalBypassAmp != source.FinalBypassAmp) ||
                (target.BypassSessionLo != source.BypassSessionLo) ||

                (target.CellVoltHi != source.CellVoltHi) ||
                (target.CellVoltResume != source.CellVoltResume) ||
                (target.CellVoltLimPower != source.CellVoltLimPower) ||
                (target.CellTempLo != source.CellTempLo) ||
                (target.CellTempHi != source.CellTempHi) ||
                (target.AmbientTempLo != source.AmbientTempLo) ||
                (target.AmbientTempHi != source.AmbientTempHi) ||
                (target.SupplyVoltHi != source.SupplyVoltHi) ||
                (target.SupplyVoltResume != source.SupplyVoltResume) ||
                (target.ShuntVoltHi != source.ShuntVoltHi) ||
                (target.ShuntVoltResume != source.ShuntVoltResume) ||
                (target.ShuntVoltLimPower != source.ShuntVoltLimPower) ||
                (target.ShuntSocHi != source.ShuntSocHi) ||
                (target.ShuntSocResume != source.ShuntSocResume))
            {
                equal = false;
            }

            return equal;
        }
    }
}
