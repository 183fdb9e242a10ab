/*
 * Declares a version number plus four numbered groups with the same structure. Group N is
 * MonitorSocN, BasedOnN and four decimal thresholds: ShuntSocLoN, ShuntSocHiN and their Cutout
 * counterparts. Nothing ties the groups together or orders the thresholds within a group, so an
 * implementer may, for example, hold a Lo value above its Hi value.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlSocLimitSetupSchema
    {
        ushort SetupVers { get; set; }
        /// <summary>
        /// Each numbered group shares its number with one IsOnState, hasLoTriggered and
        /// hasHiTriggered set in IControlSocLimitStatusSchema.
        /// </summary>
        bool MonitorSoc1 { get; set; }
        SocLimitBasedOnModes BasedOn1 { get; set; }
        decimal ShuntSocLo1 { get; set; }
        decimal ShuntSocHi1 { get; set; }
        decimal ShuntSocLoCutout1 { get; set; }
        decimal ShuntSocHiCutout1 { get; set; }
        bool MonitorSoc2 { get; set; }
        SocLimitBasedOnModes BasedOn2 { get; set; }
        decimal ShuntSocLo2 { get; set; }
        decimal ShuntSocHi2 { get; set; }
        decimal ShuntSocLoCutout2 { get; set; }
        decimal ShuntSocHiCutout2 { get; set; }
        bool MonitorSoc3 { get; set; }
        SocLimitBasedOnModes BasedOn3 { get; set; }
        decimal ShuntSocLo3 { get; set; }
        decimal ShuntSocHi3 { get; set; }
        decimal ShuntSocLoCutout3 { get; set; }
        decimal ShuntSocHiCutout3 { get; set; }
        bool MonitorSoc4 { get; set; }
        SocLimitBasedOnModes BasedOn4 { get; set; }
        decimal ShuntSocLo4 { get; set; }
        decimal ShuntSocHi4 { get; set; }
        decimal ShuntSocLoCutout4 { get; set; }
        decimal ShuntSocHiCutout4 { get; set; }

    }
}
