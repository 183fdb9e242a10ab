/*
 * Reports the state of expansion inputs and outputs: bools for digital inputs, FET outputs and
 * relays, and ushort values for one input signal, two analog inputs and two PWM outputs.
 */
namespace Garlelio.Entities
{
    public class DeviceExpansionStatusEntity
    {
        public bool Input1_RunIdleMode { get; set; }
        public bool Input2_ChargeNormalMode { get; set; }
        public bool Input3_BattContactor { get; set; }
        public bool Input4_LoadContactor { get; set; }
        /// <summary>
        /// Input5_SigIn is a ushort, unlike the bool states of Input1 to Input4 and Input6.
        /// </summary>
        public ushort Input5_SigIn { get; set; }
        public bool Input6 { get; set; }
        public ushort InputAIN1 { get; set; }
        public ushort InputAIN2 { get; set; }

        public bool OutputFet5 { get; set; }
        public bool OutputFet6 { get; set; }
        public bool OutputFet7 { get; set; }
        public bool OutputFet8 { get; set; }

        public bool OutputRelay1 { get; set; }
        public bool OutputRelay2 { get; set; }
        public bool OutputRelay3 { get; set; }
        public bool OutputRelay4 { get; set; }

        public ushort OutputPwm1 { get; set; }
        public ushort OutputPwm2 { get; set; }
    }
}
