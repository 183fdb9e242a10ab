/*
 * Copies and compares shunt metrics records seen through IShuntMetricsSchema: the SoC count flags,
 * several last-event times and ShuntSocCycles. Copy also carries SetupVers, which EqualTo does not
 * read, so records that differ only in version compare equal.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using Garlelio.Core.ToolkitBase.Interfaces;


    public static class ShuntMetricsExtension
    {
        public static void Copy(this IShuntMetricsSchema target, IShuntMetricsSchema source)
        {
            target.hasShuntSocCountHi = source.hasShuntSocCountHi;
            target.hasShuntSocCountLo = source.hasShuntSocCountLo;
            target.lastTimeAcculmSave = source.lastTimeAcculmSave;
            target.lastTimeSocCountHi = source.lastTimeSocCountHi;
            target.lastTimeSocCountLo = source.lastTimeSocCountLo;
            target.lastTimeSocHiRecal = source.lastTimeSocHiRecal;
            target.lastTimeSocLoRecal = source.lastTimeSocLoRecal;
            target.ShuntSocCycles = source.ShuntSocCycles;

            target.SetupVers = source.SetupVers;
        }


        /// <summary>
        /// Returns false if any of the eight compared fields differ and true otherwise; the ||
        /// chain stops at the first difference. Both arguments must be non-null.
        /// </summary>
        public static bool EqualTo(this IShuntMetricsSchema target, IShuntMetricsSchema source)
        {
            bool rc = true;

            if (
                (target.hasShuntSocCountHi != source.hasShuntSocCountHi)||
                (target.hasShuntSocCountLo != source.hasShuntSocCountLo)||
                (target.lastTimeAcculmSave != source.lastTimeAcculmSave) ||
                (target.lastTimeSocCountHi != source.lastTimeSocCountHi) ||
                (target.lastTimeSocCountLo != source.lastTimeSocCountLo) ||
                (target.lastTimeSocHiRecal != source.lastTimeSocHiRecal) ||
                (target.lastTimeSocLoRecal != source.lastTimeSocLoRecal) ||
                (target.ShuntSocCycles != source.ShuntSocCycles))
            {
                rc = false;
            }

            
            return rc;
        }
    }
}
