/*
 * Declares shunt setup: a nominal mAh capacity, charge and discharge idle levels, and Soc count
 * and recalibration bounds with their monitor flags. It also holds a reverse-flow flag, the filter
 * and shunt type enums, Scale16 and Max16 values, and granularity factors. All amounts are decimal
 * except the granularities, which are float.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceShuntSetupDto
{
    decimal NomCapacity_mAh { get; set; }
    decimal DischgIdle { get; set; }
    decimal ChargeIdle { get; set; }
    decimal SocCountLo { get; set; }
    decimal SocCountHi { get; set; }
    decimal SocLoRecal { get; set; }
    decimal SocHiRecal { get; set; }
    bool ReverseFlow { get; set; }
    bool MonitorSocLoRecal { get; set; }
    bool MonitorSocHiRecal { get; set; }
    bool MonitorInBypassRecal { get; set; }
    ShuntFilterVoltModes FilterVolt { get; set; }
    ShuntFilterAmpModes FilterAmp { get; set; }
    ShuntTypes ShuntTypeID { get; set; }
    /// <summary>
    /// These Scale16 members are decimal, but IDeviceControlRemoteSetupDto declares ushort members
    /// with the same names. A class implementing both interfaces needs an explicit implementation
    /// for at least one of each pair.
    /// </summary>
    decimal Scale16_volt { get; set; }
    decimal Scale16_amp { get; set; }
    decimal Scale16_pw { get; set; }
    decimal Max16_Volt { get; set; }
    decimal Max16_Charge { get; set; }
    decimal Max16_Dischg { get; set; }
    decimal Max16Pw_Charge { get; set; }
    decimal Max16Pw_Dischg { get; set; }
    /// <summary>
    /// The granularity members are the only float values here, so combining them with the decimal
    /// members needs an explicit cast.
    /// </summary>
    float Granularity_volt { get; set; }
    float Granularity_amp { get; set; }
    float Granularity_mAh { get; set; }
    float Granularity_celcius { get; set; }
    float Granularity_va { get; set; }
    float Granularity_vah { get; set; }
}
