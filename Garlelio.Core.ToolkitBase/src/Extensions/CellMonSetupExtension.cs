/*
 * Fills a cell-group setup with preset values. PresetBattTypeParameters builds a new setup
 * carrying voltage thresholds for a battery type. PresetCellMonTypeParameters writes per-monitor
 * bypass impedance and current limits into an existing setup and recomputes BypassAmpLimit from
 * its BypassVoltLevel. Because the second method reads the voltage the first one sets, passing the
 * first result into the second applies both presets in a usable order.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class CellMonSetupExtension
    {
        /// <summary>
        /// Returns a fresh CellGroupSetupSchema with BattTypeID set to type. For each listed type
        /// it also fills BypassVoltLevel, HiCellVolt, LoCellVolt, NomCellVolt and
        /// BypassLoVoltCutout. Every other property keeps whatever the CellGroupSetupSchema
        /// initializer leaves in it.
        /// </summary>
        public static ICellGroupSetupSchema PresetBattTypeParameters(this BattTypes type)
        {
            var fi = new CellGroupSetupSchema()
            {
                BattTypeID = type
            };

            // Custom, and any enum value without a case, sets nothing here, so the result carries
            // only BattTypeID. In every listed case the values keep the order LoCellVolt <
            // NomCellVolt < BypassLoVoltCutout < BypassVoltLevel < HiCellVolt. For example,
            // LiFePo4Typical gives 2.5 < 3.2 < 3.4 < 3.65 < 3.75.
            switch (type)
            {
                case BattTypes.LiFePo4Typical:
                    fi.BypassVoltLevel = 3.65m;
                    fi.HiCellVolt = 3.75m;

                    fi.LoCellVolt = 2.5m;
                    fi.NomCellVolt = 3.2m;

                    fi.BypassLoVoltCutout = 3.4m;
                    break;
                case BattTypes.LiFePo4LongLife:
                    fi.BypassVoltLevel = 3.5m;
                    fi.HiCellVolt = 3.75m;

                    fi.LoCellVolt = 2.5m;
                    fi.NomCellVolt = 3.2m;

                    fi.BypassLoVoltCutout = 3.4m;
                    break;
                case BattTypes.LiIonPerformance:
                    fi.BypassVoltLevel = 4.17m;
                    fi.HiCellVolt = 4.23m;

                    fi.LoCellVolt = 2.7m;
                    fi.NomCellVolt = 3.7m;

                    fi.BypassLoVoltCutout = 3.9m;
                    break;
                case BattTypes.LiIonLongLife:
                    fi.BypassVoltLevel = 4.10m;
                    fi.HiCellVolt = 4.20m;

                    fi.LoCellVolt = 2.9m;
                    fi.NomCellVolt = 3.7m;

                    fi.BypassLoVoltCutout = 3.9m;
                    break;
                case BattTypes.LtoTypical:
                    fi.BypassVoltLevel = 2.5m;
                    fi.HiCellVolt = 2.65m;

                    fi.LoCellVolt = 1.7m;
                    fi.NomCellVolt = 2.3m;

                    fi.BypassLoVoltCutout = 2.35m;
                    break;
                case BattTypes.Custom:
                    break;
            }

            return fi;
        }

        /// <summary>
        /// Changes setup in place and returns that same instance. For each listed monitor type it
        /// sets BypassExtraAmpLimit and BypassImpedance and picks an ampLimit. Custom and unlisted
        /// values leave those two properties as they were. It then always overwrites
        /// BypassAmpLimit.
        /// </summary>
        public static ICellGroupSetupSchema PresetCellMonTypeParameters(this CellMonTypes type, ICellGroupSetupSchema setup)
        {
            // Stays 8 whenever no case replaces it, which covers Custom and any enum value without
            // a case.
            var ampLimit = 8m;

            switch (type)
            {
                case CellMonTypes.CellmateK9:
                    setup.BypassExtraAmpLimit = 0.5m;
                    setup.BypassImpedance = 4.0m;
                    ampLimit = 2.5m;
                    break;
                case CellMonTypes.CellmateK9LTO:
                    setup.BypassExtraAmpLimit = 0.5m;
                    setup.BypassImpedance = 2.0m;
                    ampLimit = 2.5m;
                    break;
                case CellMonTypes.Watchmon5:
                    setup.BypassExtraAmpLimit = 0.5m;
                    setup.BypassImpedance = 4.0m;
                    ampLimit = 2.5m;
                    break;
                case CellMonTypes.Watchmon7:
                    setup.BypassExtraAmpLimit = 0.5m;
                    setup.BypassImpedance = 4.0m;
                    ampLimit = 2.5m;
                    break;
                case CellMonTypes.Multimon8:
                    setup.BypassExtraAmpLimit = 0.5m;
                    setup.BypassImpedance = 4.0m;
                    ampLimit = 2.5m;
                    break;
                case CellMonTypes.GenMon2W:
                    setup.BypassExtraAmpLimit = 0.3m;
                    setup.BypassImpedance = 6.8m;
                    ampLimit = 2.0m;
                    break;
                case CellMonTypes.GenMon8W:
                    setup.BypassExtraAmpLimit = 0.8m;
                    setup.BypassImpedance = 1.7m;
                    ampLimit = 8.0m;
                    break;
                case CellMonTypes.LongMon:
                    setup.BypassExtraAmpLimit = 0.8m;
                    setup.BypassImpedance = 1.7m;
                    ampLimit = 7.0m;
                    break;
                case CellMonTypes.BlockMonM8:
                    setup.BypassExtraAmpLimit = 0.8m;
                    setup.BypassImpedance = 1.7m;
                    ampLimit = 7.0m;
                    break;
                case CellMonTypes.BlockMonM14:
                    setup.BypassExtraAmpLimit = 0.8m;
                    setup.BypassImpedance = 1.7m;
                    ampLimit = 7.5m;
                    break;
                case CellMonTypes.LeafMon:
                    setup.BypassExtraAmpLimit = 0.8m;
                    setup.BypassImpedance = 1.7m;
                    ampLimit = 8.0m;
                    break;
                case CellMonTypes.ManyMon:
                    setup.BypassExtraAmpLimit = 0.8m;
                    setup.BypassImpedance = 1.7m;
                    ampLimit = 8.0m;
                    break;
                case CellMonTypes.Custom:
                    break;
            }

            // The branch tests setup.CellMonTypeID, not the type argument, so the two can
            // disagree. When CellMonTypeID is 0, the setup's existing BypassAmpLimit and 95 go to
            // RoundPeak instead of ampLimit.
            if (setup.CellMonTypeID == 0)
            {
                setup.BypassAmpLimit = BypassAmpHelper.RoundPeak(setup.BypassVoltLevel, setup.BypassImpedance, setup.BypassAmpLimit, 95m);
            }
            else
            {
                // Here the previous BypassAmpLimit is not used at all. Only BypassVoltLevel,
                // BypassImpedance and ampLimit feed RoundPeak. For example, type GenMon2W with a
                // nonzero CellMonTypeID passes the setup's voltage, impedance 6.8 and limit 2.0.
                setup.BypassAmpLimit = BypassAmpHelper.RoundPeak(setup.BypassVoltLevel, setup.BypassImpedance, ampLimit);
            }

            return setup;
        }
    }
}
