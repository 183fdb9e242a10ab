/*
 * Live expansion I/O state: six inputs (Input5_SigIn as a ushort, the rest on/off), two ushort
 * analog readings, four FET outputs numbered 5–8, four relay outputs and two ushort PWM outputs.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IExpansionStatusSchema
    {
        bool Input1_RunIdleMode { get; set; }
        bool Input2_ChargeNormalMode { get; set; }
        bool Input3_BattContactor { get; set; }
        bool Input4_LoadContactor { get; set; }
        ushort Input5_SigIn { get; set; }
        bool Input6 { get; set; }

        ushort InputAIN1 { get; set; }
        ushort InputAIN2 { get; set; }

        bool OutputFet5 { get; set; }
        bool OutputFet6 { get; set; }
        bool OutputFet7 { get; set; }
        bool OutputFet8 { get; set; }

        bool OutputRelay1 { get; set; }
        bool OutputRelay2 { get; set; }
        bool OutputRelay3 { get; set; }
        bool OutputRelay4 { get; set; }

        ushort OutputPwm1 { get; set; }
        ushort OutputPwm2 { get; set; }
    }
}
