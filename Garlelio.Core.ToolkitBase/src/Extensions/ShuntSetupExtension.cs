/*
 * Compares and copies shunt setup values between two IShuntSetupSchema objects through extension
 * methods. EqualTo and Copy walk the same list of properties in the same order. Copy also carries
 * SetupVers, which EqualTo leaves out, so two setups that differ only in SetupVers count as equal.
 * After target.Copy(source), target.EqualTo(source) is true as long as each property reads back
 * what was written. Both methods read every listed member of both arguments, so neither argument
 * may be null.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ShuntSetupExtension
    {
        /// <summary>
        /// Starts from true and flips to false on the first mismatching property. The || chain
        /// short-circuits, so later properties are not read once one differs. Each comparison uses
        /// the property type's own != operator, with no tolerance.
        /// </summary>
        public static bool EqualTo(this IShuntSetupSchema target, IShuntSetupSchema source)
        {
            bool result = true;
            if(target.NomCapacity_mAh != source.NomCapacity_mAh
                || target.ShuntTypeID != source.ShuntTypeID
                || target.Scale16_volt != source.Scale16_volt
                || target.Scale16_amp != source.Scale16_amp
                || target.Scale16_pw != source.Scale16_pw
                || target.Max16_Volt != source.Max16_Volt
                || target.Max16_Charge != source.Max16_Charge
                || target.Max16_Dischg != source.Max16_Dischg
                || target.Max16Pw_Charge != source.Max16Pw_Charge
                || target.Max16Pw_Dischg != source.Max16Pw_Dischg
                || target.DischgIdle != source.DischgIdle
                || target.ChargeIdle != source.ChargeIdle
                || target.SocCountLo != source.SocCountLo
                || target.SocCountHi != source.SocCountHi
                || target.SocLoRecal != source.SocLoRecal
                || target.SocHiRecal != source.SocHiRecal
                || target.ReverseFlow != source.ReverseFlow
                || target.MonitorSocLoRecal != source.MonitorSocLoRecal
                || target.MonitorSocHiRecal != source.MonitorSocHiRecal
                || target.MonitorInBypassRecal != source.MonitorInBypassRecal
                || target.FilterVolt != source.FilterVolt
                || target.FilterAmp != source.FilterAmp
                || target.Granularity_volt != source.Granularity_volt
                || target.Granularity_amp != source.Granularity_amp
                || target.Granularity_mAh != source.Granularity_mAh
                || target.Granularity_celcius != source.Granularity_celcius
                || target.Granularity_va != source.Granularity_va
                || target.Granularity_vah != source.Granularity_vah
                )
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Overwrites target's values in place and returns nothing. Properties are assigned one by
        /// one, so a setter that throws partway leaves target partly updated.
        /// </summary>
        public static void Copy(this IShuntSetupSchema target, IShuntSetupSchema source)
        {
            target.NomCapacity_mAh = source.NomCapacity_mAh;
            target.ShuntTypeID = source.ShuntTypeID;
            target.Scale16_volt = source.Scale16_volt;
            target.Scale16_amp = source.Scale16_amp;
            target.Scale16_pw = source.Scale16_pw;
            target.Max16_Volt = source.Max16_Volt;
            target.Max16_Charge = source.Max16_Charge;
            target.Max16_Dischg = source.Max16_Dischg;
            target.Max16Pw_Charge = source.Max16Pw_Charge;
            target.Max16Pw_Dischg = source.Max16Pw_Dischg;
            target.DischgIdle = source.DischgIdle;
            target.ChargeIdle = source.ChargeIdle;
            target.SocCountLo = source.SocCountLo;
            target.SocCountHi = source.SocCountHi;
            target.SocLoRecal = source.SocLoRecal;
            target.SocHiRecal = source.SocHiRecal;
            target.ReverseFlow = source.ReverseFlow;
            target.MonitorSocLoRecal = source.MonitorSocLoRecal;
            target.MonitorSocHiRecal = source.MonitorSocHiRecal;
            target.MonitorInBypassRecal = source.MonitorInBypassRecal;
            target.FilterVolt = source.FilterVolt;
            target.FilterAmp = source.FilterAmp;
            target.Granularity_volt = source.Granularity_volt;
            target.Granularity_amp = source.Granularity_amp;
            target.Granularity_mAh = source.Granularity_mAh;
            target.Granularity_celcius = source.Granularity_celcius;
            target.Granularity_va = source.Granularity_va;
            target.Granularity_vah = source.Granularity_vah;
            // SetupVers is copied here although EqualTo does not compare it, so Copy brings the
            // version across while equality checks ignore it.
            target.SetupVers = source.SetupVers;
        }
    }
}
