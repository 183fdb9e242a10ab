/*
 * Copies the nineteen critical-behavior status values from one IControlCriticalStatusSchema to
 * another by direct assignment: the IsBattOk and transition flags, the has* condition flags, and
 * the recovery and precharge flags. There is no EqualTo and no SetupVers here, so two status
 * snapshots cannot be compared through this class.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlCriticalStatusExtension
    {
        //Battery Critical Behavior
        public static void Copy(this IControlCriticalStatusSchema target, IControlCriticalStatusSchema source)
        {
            // The target is overwritten in the listed order. A null source or target throws
            // NullReferenceException before any value is moved.
            target.IsBattOkState       = source.IsBattOkState      ;
            target.IsBattOkCalc        = source.IsBattOkCalc       ;
            target.IsTransition        = source.IsTransition;
            target.hasCellsOverdue     = source.hasCellsOverdue    ;
            target.hasCellsInVoltLo    = source.hasCellsInVoltLo   ;
            target.hasCellsInVoltHi    = source.hasCellsInVoltHi   ;
            target.hasCellsInTempLo    = source.hasCellsInTempLo   ;
            target.hasCellsInTempHi    = source.hasCellsInTempHi   ;
            target.hasSupplyVoltLo     = source.hasSupplyVoltLo    ;
            target.hasSupplyVoltHi     = source.hasSupplyVoltHi    ;
            target.hasAmbientTempLo    = source.hasAmbientTempLo   ;
            target.hasAmbientTempHi    = source.hasAmbientTempHi   ;
            target.hasShuntLoVolt      = source.hasShuntLoVolt     ;
            target.hasShuntHiVolt      = source.hasShuntHiVolt     ;
            target.hasShuntLoIdleVolt  = source.hasShuntLoIdleVolt ;    
            target.hasShuntPeakCharge  = source.hasShuntPeakCharge ;    
            target.hasShuntPeakDischg  = source.hasShuntPeakDischg ;    
            target.IsCriticalRecovery  = source.IsCriticalRecovery ;
            target.IsCriticalPrecharge = source.IsCriticalPrecharge;
        }
    }
}
