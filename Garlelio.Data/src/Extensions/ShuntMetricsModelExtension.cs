/*
 * Reads the shunt metrics SoC and SoC-cycle values as doubles for the number pad, and returns 0
 * for any other key.
 */
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class ShuntMetricsModelExtension
    {
        public static double GetSetupModel(this ShuntMetricsModel setup, NumPadListType type)
        {
            switch (type)
            {
                case NumPadListType.ShuntMetricsSoC:
                    return (double)setup.StatusSoC;

                case NumPadListType.ShuntMetricsSoCCycles:
                    return (double)setup.ShuntSocCyclesValue;
            }

            return 0;
        }
    }
}
