/*
 * Copies the expansion board's I/O state from one IExpansionStatusSchema onto another: six digital
 * inputs, two analog inputs, four FET outputs, four relays and two PWM outputs.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ExpansionStatusExtension
    {
        
        /// <summary>
        /// Writes into the target in place with no return value; a null argument throws on the
        /// first access.
        /// </summary>
        public static void Copy(this IExpansionStatusSchema target, IExpansionStatusSchema source)
        {

            target.Input1_RunIdleMode = source.Input1_RunIdleMode;
            target.Input2_ChargeNormalMode = source.Input2_ChargeNormalMode;;
            target.Input3_BattContactor = source.Input3_BattContactor;
            target.Input4_LoadContactor = source.Input4_LoadContactor;
            target.Input5_SigIn = source.Input5_SigIn;      
            target.Input6 = source.Input6;      

            // The analog inputs appear here but not in the event log copies, which otherwise use
            // the same I/O field names.
            target.InputAIN1 = source.InputAIN1;      
            target.InputAIN2 = source.InputAIN2; 

            target.OutputFet5 = source.OutputFet5;
            target.OutputFet6 = source.OutputFet6;
            target.OutputFet7 = source.OutputFet7;
            target.OutputFet8 = source.OutputFet8;
            target.OutputRelay1 = source.OutputRelay1;
            target.OutputRelay2 = source.OutputRelay2;
            target.OutputRelay3 = source.OutputRelay3;
            target.OutputRelay4 = source.OutputRelay4;
            target.OutputPwm1 = source.OutputPwm1;      
            target.OutputPwm2 = source.OutputPwm2;      

        }
    }
}
