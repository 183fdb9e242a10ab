/*
 * Copies and compares SoC limit settings held in four parallel slots. Each slot has a Monitor
 * switch, a BasedOn value, Lo and Hi thresholds, and Lo and Hi cutouts. Copy moves all four slots
 * and then SetupVers, while EqualTo compares the 24 slot properties, ignores SetupVers, and
 * returns true only if every one matches. The slots are handled by repeated code rather than a
 * loop, so adding a fifth slot or another property per slot means editing both methods in the same
 * pattern.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlSocLimitSetupExtension
    {
        //Battery Soc percentage limiting
        public static void Copy(this IControlSocLimitSetupSchema target, IControlSocLimitSetupSchema source)
        {
            // Slot 1 is copied in full before slot 2 starts. No value is shared or checked across
            // slots, so two slots may carry overlapping Lo and Hi ranges exactly as the source has
            // them.
            target.MonitorSoc1 = source.MonitorSoc1;
            target.BasedOn1 = source.BasedOn1;
            target.ShuntSocLo1 = source.ShuntSocLo1;
            target.ShuntSocHi1 = source.ShuntSocHi1;
            target.ShuntSocLoCutout1 = source.ShuntSocLoCutout1;
            target.ShuntSocHiCutout1 = source.ShuntSocHiCutout1;

            target.MonitorSoc2 = source.MonitorSoc2;
            target.BasedOn2 = source.BasedOn2;
            target.ShuntSocLo2 = source.ShuntSocLo2;
            target.ShuntSocHi2 = source.ShuntSocHi2;
            target.ShuntSocLoCutout2 = source.ShuntSocLoCutout2;
            target.ShuntSocHiCutout2 = source.ShuntSocHiCutout2;

            target.MonitorSoc3 = source.MonitorSoc3;
            target.BasedOn3 = source.BasedOn3;
            target.ShuntSocLo3 = source.ShuntSocLo3;
            target.ShuntSocHi3 = source.ShuntSocHi3;
            target.ShuntSocLoCutout3 = source.ShuntSocLoCutout3;
            target.ShuntSocHiCutout3 = source.ShuntSocHiCutout3;

            target.MonitorSoc4 = source.MonitorSoc4;
            target.BasedOn4 = source.BasedOn4;
            target.ShuntSocLo4 = source.ShuntSocLo4;
            target.ShuntSocHi4 = source.ShuntSocHi4;
            target.ShuntSocLoCutout4 = source.ShuntSocLoCutout4;
            target.ShuntSocHiCutout4 = source.ShuntSocHiCutout4;

            // SetupVers is the one value Copy moves that EqualTo does not compare.
            target.SetupVers = source.SetupVers;
        }
        /// <summary>
        /// Because || short-circuits, a difference in MonitorSoc1 returns false after one
        /// comparison, while a difference only in ShuntSocHiCutout4 needs all 24.
        /// </summary>
        public static bool EqualTo(this IControlSocLimitSetupSchema target, IControlSocLimitSetupSchema source)
        {
            // rtr is only ever set to false, so the result is true exactly when all 24 comparisons
            // find equal values.
            bool rtr = true;
            if ((target.MonitorSoc1         != source.MonitorSoc1) ||
                (target.BasedOn1            != source.BasedOn1) ||
                (target.ShuntSocLo1         != source.ShuntSocLo1) ||
                (target.ShuntSocHi1         != source.ShuntSocHi1) ||
                (target.ShuntSocLoCutout1   != source.ShuntSocLoCutout1) ||
                (target.ShuntSocHiCutout1   != source.ShuntSocHiCutout1) ||

                (target.MonitorSoc2         != source.MonitorSoc2) ||
                (target.BasedOn2            != source.BasedOn2) ||
                (target.ShuntSocLo2         != source.ShuntSocLo2) ||
                (target.ShuntSocHi2         != source.ShuntSocHi2) ||
                (target.ShuntSocLoCutout2   != source.ShuntSocLoCutout2) ||
                (target.ShuntSocHiCutout2   != source.ShuntSocHiCutout2) ||

                (target.MonitorSoc3         != source.MonitorSoc3) ||
                (target.BasedOn3            != source.BasedOn3) ||
                (target.ShuntSocLo3         != source.ShuntSocLo3) ||
                (target.ShuntSocHi3         != source.ShuntSocHi3) ||
                (target.ShuntSocLoCutout3   != source.ShuntSocLoCutout3) ||
                (target.ShuntSocHiCutout3   != source.ShuntSocHiCutout3) ||

                (target.MonitorSoc4         != source.MonitorSoc4) ||
                (target.BasedOn4            != source.BasedOn4) ||
                (target.ShuntSocLo4         != source.ShuntSocLo4) ||
                (target.ShuntSocHi4         != source.ShuntSocHi4) ||
                (target.ShuntSocLoCutout4   != source.ShuntSocLoCutout4) ||
                (target.ShuntSocHiCutout4   != source.ShuntSocHiCutout4))
            {
                rtr = false;
            }
            return rtr;
        }
    }
}
