/*
 * Copies the twenty-six remote status values from one IControlRemoteStatusSchema to another. These
 * are the operating state, five receive and transmit tick counters, and, for both charge and
 * discharge, the target and actual volt, amp and VA values plus the actual temperature, receive
 * time and two flag values. Only Copy is provided, so the target is simply overwritten from the
 * source with no comparison step.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlRemoteStatusExtension
    {
        public static void Copy(this IControlRemoteStatusSchema target, IControlRemoteStatusSchema source)
        {
            target.OpState = source.OpState;
            // The tick counters are assigned, not added to, so any counts already in the target
            // are replaced by the source's values.
            target.RxStatusTicks = source.RxStatusTicks;
            target.RxUnknownTicks = source.RxUnknownTicks;
            target.RxErrorTicks = source.RxErrorTicks;
            target.RxCmdTicks = source.RxCmdTicks;
            target.TxCmdTicks = source.TxCmdTicks;
            target.Charge_TargetVolt = source.Charge_TargetVolt;
            target.Charge_TargetAmp = source.Charge_TargetAmp;
            target.Charge_TargetVA = source.Charge_TargetVA;
            target.Charge_ActualVolt = source.Charge_ActualVolt;
            target.Charge_ActualAmp = source.Charge_ActualAmp;
            target.Charge_ActualVA = source.Charge_ActualVA;
            target.Charge_ActualCelcius = source.Charge_ActualCelcius;
            target.Charge_ActualRxTime = source.Charge_ActualRxTime;
            target.Charge_ActualFlag1 = source.Charge_ActualFlag1;
            target.Charge_ActualFlag2 = source.Charge_ActualFlag2;
            target.Discharge_TargetVolt = source.Discharge_TargetVolt;
            target.Discharge_TargetAmp = source.Discharge_TargetAmp;
            target.Discharge_TargetVA = source.Discharge_TargetVA;
            target.Discharge_ActualVolt = source.Discharge_ActualVolt;
            target.Discharge_ActualAmp = source.Discharge_ActualAmp;
            target.Discharge_ActualVA = source.Discharge_ActualVA;
            target.Discharge_ActualCelcius = source.Discharge_ActualCelcius;
            target.Discharge_ActualRxTime = source.Discharge_ActualRxTime;
            target.Discharge_ActualFlag1 = source.Discharge_ActualFlag1;
            target.Discharge_ActualFlag2 = source.Discharge_ActualFlag2;
        }
    }
}
