/*
 * Declares expansion status: six inputs, two ushort AIN readings, FET outputs 5 to 8, relay
 * outputs 1 to 4 and two ushort PWM values. The first four inputs carry role names in their member
 * names.
 */
namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceExpansionStatus
{
    bool Input1_RunIdleMode { get; set; }
    bool Input2_ChargeNormalMode { get; set; }
    bool Input3_BattContactor { get; set; }
    bool Input4_LoadContactor { get; set; }
    /// <summary>
    /// Input5_SigIn is a ushort while every other numbered input is a bool.
    /// </summary>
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
