/*
 * Shunt counters held as plain settable properties: Hi and Lo flags with matching last times, two
 * recal times, a save time and ShuntSocCycles.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IShuntMetricsSchema
    {
        ushort SetupVers { get; set; }

        bool hasShuntSocCountHi { get; set; }

        bool hasShuntSocCountLo { get; set; }

        DateTime lastTimeAcculmSave { get; set; }

        DateTime lastTimeSocCountHi { get; set; }

        DateTime lastTimeSocCountLo { get; set; }

        DateTime lastTimeSocHiRecal { get; set; }

        DateTime lastTimeSocLoRecal { get; set; }

        ushort ShuntSocCycles { get; set; }
    }
}
