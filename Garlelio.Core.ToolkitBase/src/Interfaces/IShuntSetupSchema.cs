/*
 * Settable shunt configuration: idle thresholds, granularities, recal switches, nominal capacity,
 * scale and maximum values, shunt type, filter modes and SetupVers. Most numeric settings are
 * decimal, but the Granularity_ values are float. Conversion between decimal and float is explicit
 * in C# either way, so copying between the two groups needs a cast.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IShuntSetupSchema
    {
        decimal ChargeIdle { get; set; }

        decimal DischgIdle { get; set; }

        float Granularity_amp { get; set; }

        float Granularity_celcius { get; set; }

        float Granularity_mAh { get; set; }

        float Granularity_volt { get; set; }

        float Granularity_va { get; set; }

        float Granularity_vah { get; set; }

        bool MonitorInBypassRecal { get; set; }

        bool MonitorSocHiRecal { get; set; }

        bool MonitorSocLoRecal { get; set; }

        decimal NomCapacity_mAh { get; set; }

        bool ReverseFlow { get; set; }

        /// <summary>
        /// Scale16_ and Max16_ values come in matching volt, current and power sets. The interface
        /// itself does not link any scale to its maximum.
        /// </summary>
        decimal Scale16_amp { get; set; }

        decimal Scale16_volt { get; set; }

        decimal Scale16_pw { get; set; }

        decimal Max16_Volt { get; set; }

        decimal Max16_Charge { get; set; }

        decimal Max16_Dischg { get; set; }

        decimal Max16Pw_Charge { get; set; }

        decimal Max16Pw_Dischg { get; set; }

        ShuntTypes ShuntTypeID { get; set; }

        /// <summary>
        /// SocCountHi/Lo and SocHiRecal/LoRecal are separate decimal pairs, each settable on its
        /// own.
        /// </summary>
        decimal SocCountHi { get; set; }

        decimal SocCountLo { get; set; }

        decimal SocHiRecal { get; set; }

        decimal SocLoRecal { get; set; }

        ushort SetupVers { get; set; }

        ShuntFilterVoltModes FilterVolt { get; set; }

        ShuntFilterAmpModes FilterAmp { get; set; }
    }
}
