/*
 * Builds default setup records for a battery supervisor: system identity, cell group, shunt,
 * expansion board, comms channel, time sync, MQTT timing, and the critical, charge, discharge,
 * thermal, remote, SOC-limit and scheduler controls. Many builders branch on the supervisor model
 * read from the shared _stats header, and every Control* builder returns early with sentinel or
 * bare records for SupervisorModels.Multimon8. The control builders are chained. ControlCritical
 * and ControlCharge read a finished cell group and shunt, ControlDischarge also reads the charge
 * record, and ControlRemote reads the critical, charge, discharge and cell group records, so
 * callers must build them in that order. The Preset* methods that take a record change it in
 * place, so they can be re-run when a battery, monitor, shunt or canbus type changes.
 */
using System;
using System.Linq;
using System.Text;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    /// <summary>
    /// Helper agent to provide preset data.
    /// Updates to a preset can propagate to other presets, e.g. default BattType updates Hi/Lo cell.
    /// </summary>
    public class PresetSetupAgent : IPresetSetupAgent
    {
        /// <summary>
        /// Source of SupervisorFwModel, the only member read from it in this class; the connected
        /// model selects the hardware defaults and short-circuits every control preset for
        /// Multimon8.
        /// </summary>
        private readonly IConnectionMsgHeader _stats;
        private readonly IDataCache _data;

        /// <summary>
        /// Constructor, defaults to preparing hardware presets, used by first start wizard
        /// </summary>
        /// <param name="stats">connection status & stats indicator</param>
        /// <param name="data">RAM setup data cache</param>
        public PresetSetupAgent(IConnectionMsgHeader stats, IDataCache data)
        {
            _stats = stats;
            _data = data;
        }

        /// <summary>
        /// Provide default HW system setup data, using model type <br/>
        /// If no hardware detected, it generates random values (useful for database setup and unit test)
        /// </summary>
        /// <param name="systemId">ushort identifier, zero for auto generate</param>
        /// <returns>hardware hub preset</returns>
        public SystemSetupSchema HardwareSystem(ushort systemId)
        {
            // Only SystemID comes from the argument; HubID, codes, names and asset code keep the
            // schema's initial values unless the zero-id branch below fills them.
            SystemSetupSchema result = new SystemSetupSchema();
            result.SystemID = systemId;

            // A zero id asks for a generated identity. Random.Next excludes its upper bound, so
            // SystemID falls in 1000 to 9899 and HubID in 10000 to 31999; any nonzero id skips
            // this block entirely.
            if (result.SystemID == 0)
            {
                var rnd = new Random();
                result.SystemID = (ushort)rnd.Next(1000, 9900);
                result.HubID = (ushort)rnd.Next(10000, 32000);
                // F0 on the ushort prints the whole number with no decimals, so a generated
                // SystemID of 4321 gives code SYS4321 and a name made of the fixed prefix followed
                // by 4321, keeping code and name tied to the same number.
                result.SysCode = $"SYS{result.SystemID:F0}";
                result.SysName = $"WatchMon{result.SystemID:F0}";
                result.AssetCode = ".";
            }

            // These permission flags and the 60000 quick-session interval are applied whether the
            // id was supplied or generated: tech authentication is allowed over USB, Wi-Fi and
            // MQTT, while program updates over Wi-Fi and MQTT start disabled.
            result.AllowTechAuthUsb = true;
            result.AllowTechAuthWifi = true;
            result.AllowTechAuthMqtt = true;
            result.AllowProgUpdateWifi = false;
            result.AllowProgUpdateMqtt = false;
            result.AllowQuickSession = true;
            result.QuickSessionInterval = 60000;
            return result;
        }

        /// <summary>
        /// Provide default HW cellgroup setup data, using model type
        /// </summary>
        /// <returns>hardware cellgroup preset</returns>
        public CellGroupSetupSchema HardwareCellGroup()
        {
            // Stays null when the supervisor model matches none of the cases below, so callers of
            // this overload must handle a null preset for any model not listed.
            CellGroupSetupSchema result = null;

            // Each model maps to a battery type, a cell monitor type and a cell count. lastNodeID
            // and nomCount are always passed equal here, so DiffNomCellsInSeries comes out false
            // for every model-based default.
            switch(_stats.SupervisorFwModel)
            {
                case SupervisorModels.None:
                case SupervisorModels.Watchmon1:
                case SupervisorModels.Watchmon2:
                case SupervisorModels.Watchmon3:
                case SupervisorModels.Watchmon4:
                    // SupervisorModels.None and the four earliest models share one preset:
                    // LiFePo4Typical cells on GenMon2W monitors, 16 in series.
                    result = HardwareCellGroup(BattTypes.LiFePo4Typical, CellMonTypes.GenMon2W, 16, 16);
                    break;
                case SupervisorModels.Watchmon5:
                    // Watchmon5 and Watchmon6 use the same battery and monitor type and differ
                    // only in cell count, 15 against 14.
                    result = HardwareCellGroup(BattTypes.LiFePo4LongLife, CellMonTypes.Watchmon5, 15, 15);
                    break;
                case SupervisorModels.Watchmon6:
                    result = HardwareCellGroup(BattTypes.LiFePo4LongLife, CellMonTypes.Watchmon5, 14, 14);
                    break;
                case SupervisorModels.Watchmon7:
                    result = HardwareCellGroup(BattTypes.LiFePo4LongLife, CellMonTypes.Watchmon7, 10, 10);
                    break;
                case SupervisorModels.Multimon8:
                    result = HardwareCellGroup(BattTypes.LiFePo4LongLife, CellMonTypes.Multimon8, 15, 15);
                    break;
                case SupervisorModels.WatchmonCore:
                    // The only model that defaults to LTO chemistry; through
                    // PresetBattTypeParameters this gives a 2.5 V bypass level, and through the
                    // monitor switch a 60 degree bypass temperature limit.
                    result = HardwareCellGroup(BattTypes.LtoTypical, CellMonTypes.GenMon8W, 16, 16);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Provide default HW cellgroup setup data
        /// </summary>
        /// <param name="battType">selected battery technology type</param>
        /// <param name="cellMonType">selected cell monitor type</param>
        /// <param name="lastNodeID">hardware scan result of last cell monitor</param>
        /// <param name="nomCount">hardware rule of nominal cell count</param>
        /// <returns>hardware cellgroup preset</returns>
        public CellGroupSetupSchema HardwareCellGroup(BattTypes battType, CellMonTypes cellMonType, ushort lastNodeID, ushort nomCount)
        {
            // Builds the record in three stages: fixed node, temperature and bypass values, then
            // the battery-type voltages, then the monitor-type bypass currents, which depend on
            // those voltages.
            CellGroupSetupSchema result = new CellGroupSetupSchema();

            result.BattTypeID = battType;
            result.CellMonTypeID = cellMonType;

            // FirstNodeID is fixed at 1. EntireFirstNodeID and EntireLastNodeID copy the values
            // already assigned to First and Last, so they must stay after those two assignments.
            result.FirstNodeID = 1;
            result.LastNodeID = lastNodeID;
            // Default cell temperature window is -5 to 55, with -40 as the ignore temperature;
            // these do not vary with battery or monitor type.
            result.LoCellTemp = -5;
            result.HiCellTemp = 55;
            result.LoIgnoreTemp = -40;
            result.PreloadInitRange = false;
            result.ReducedBalTime = false;
            result.AllowEntireRange = false;
            result.EntireFirstNodeID = result.FirstNodeID;
            result.EntireLastNodeID = result.LastNodeID;
            // True only when the scanned last node differs from the nominal count; for example
            // lastNodeID 15 with nomCount 16 marks the series count as different, while equal
            // values mark it the same.
            result.DiffNomCellsInSeries = !(lastNodeID == nomCount);
            result.NomCellsInSeries = nomCount;
            result.BypassExtraMode = BypassExtraModes.None;
            // Extra bypass starts disabled, but its interval is still preset to 25000 so that
            // enabling the mode later has a value to use.
            result.BypassExtraInterval = 25000;

            // This switch reads the cellMonType argument, so BypassTempLimit follows the
            // requested cell monitor type.
            switch(cellMonType)
            {
                // Although default is written first, C# tries it only when no case matches, so
                // GenMon8W and BlockMonM8 get 60 while every other monitor type, Custom included,
                // gets 65.
                default:
                    result.BypassTempLimit = 65;
                    break;
                case CellMonTypes.GenMon8W:
                case CellMonTypes.BlockMonM8:
                    result.BypassTempLimit = 60;
                    break;
            }

            // The bypass voltage difference, banding, shunt current limits, SOC floor and stable
            // interval are common to every battery and monitor type.
            result.BypassCellVoltDiff = 0.01M;
            result.BypassCellVoltBanding = 0.25M;
            result.BypassShuntChargeLimit = 500.0M;
            result.BypassShuntDischgLimit = 500.0M;
            result.BypassShuntSocLo = (-1);
            result.BypassStableInterval = 750;

            // This 0.8 survives only for Custom and unlisted monitor types, because
            // PresetCellMonTypeParameters overwrites BypassExtraAmpLimit for every listed type.
            result.BypassExtraAmpLimit = 0.8M;

            // Order matters. PresetCellMonTypeParameters reads BypassVoltLevel, which
            // PresetBattTypeParameters writes, to compute BypassAmpLimit. Swapping the two calls
            // would feed the schema's initial voltage into that calculation.
            PresetBattTypeParameters(result);
            PresetCellMonTypeParameters(result);

            return result;
        }

        /// <summary>
        /// Update preset entity parameters for technology type
        /// </summary>
        /// <param name="setup">target preset</param>
        public void PresetBattTypeParameters(ICellGroupSetupSchema setup)
        {
            // Custom and any unlisted battery type fall to default and keep their current
            // voltages, so re-running this after a user edits a custom profile leaves the edits
            // alone. Each listed type writes the same five voltage fields, so changing type
            // replaces all of them together.
            switch (setup.BattTypeID)
            {
                default:
                    //Nothing to update
                    break;
                case BattTypes.LiFePo4Typical:
                    // The two LiFePo4 presets differ only in bypass level, 3.65 against 3.5; high,
                    // low, nominal and bypass cutout voltages are identical.
                    setup.BypassVoltLevel = 3.65M;
                    setup.HiCellVolt = 3.75M;
                    setup.LoCellVolt = 2.5M;
                    setup.NomCellVolt = 3.2M;
                    setup.BypassLoVoltCutout = 3.4M;
                    break;
                case BattTypes.LiFePo4LongLife:
                    setup.BypassVoltLevel = 3.5M;
                    setup.HiCellVolt = 3.75M;
                    setup.LoCellVolt = 2.5M;
                    setup.NomCellVolt = 3.2M;
                    setup.BypassLoVoltCutout = 3.4M;
                    break;
                case BattTypes.LiIonPerformance:
                    // Both Li-ion presets share the 3.7 nominal and 3.9 bypass cutout; the
                    // performance preset runs higher at both bypass level and high cell volt and
                    // stops 0.2 V earlier on the low side.
                    setup.BypassVoltLevel = 4.17M;
                    setup.HiCellVolt = 4.23M;
                    setup.LoCellVolt = 2.7M;
                    setup.NomCellVolt = 3.7M;
                    setup.BypassLoVoltCutout = 3.9M;
                    break;
                case BattTypes.LiIonLongLife:
                    setup.BypassVoltLevel = 4.1M;
                    setup.HiCellVolt = 4.2M;
                    setup.LoCellVolt = 2.9M;
                    setup.NomCellVolt = 3.7M;
                    setup.BypassLoVoltCutout = 3.9M;
                    break;
                case BattTypes.LtoTypical:
                    // The LTO nominal of 2.3 is one of the three nominal values
                    // Dynamic_Charge_MinPackV recognises, so keep it in step with that table.
                    setup.BypassVoltLevel = 2.5M;
                    setup.HiCellVolt = 2.65M;
                    setup.LoCellVolt = 1.7M;
                    setup.NomCellVolt = 2.3M;
                    setup.BypassLoVoltCutout = 2.35M;
                    break;
            }
        }

        /// <summary>
        /// Update preset entity parameters for hardware type
        /// </summary>
        /// <param name="setup">target preset</param>
        public void PresetCellMonTypeParameters(ICellGroupSetupSchema setup)
        {
            // Fallback watt limit, used only when CellMonTypeID is a value no case lists; every
            // listed type except Custom replaces it.
            decimal wattLimit = 8;
            // Each listed monitor type writes BypassExtraAmpLimit and BypassImpedance and picks a
            // watt limit. Custom and unlisted types keep whatever current and impedance the record
            // already holds.
            switch (setup.CellMonTypeID)
            {
                case CellMonTypes.CellmateK9:
                    // Rated 1A, but shunt current limit results in reduced output with higher internal resistance
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 3.2 / 4.8 Ohm
                    wattLimit = 2.5M;                                   // meas 2.2W @ 3.65V
                    break;
                case CellMonTypes.CellmateK9LTO:
                    // Rated 1A, but shunt current limit results in reduced output with higher internal resistance
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 2.0M;                       // typ 1.9 / 2.1 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.Watchmon5:
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 2.2 / 5.5 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.Watchmon7:
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 2.2 / 5.5 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.Multimon8:
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 2.2 / 5.5 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.GenMon2W:
                    setup.BypassExtraAmpLimit = 0.3M;                   // En8 bypass 1/3 typ 55R, short 0.65A long 0.33A
                    setup.BypassImpedance = 6.8M;                       // typ 55 Ohm
                    wattLimit = 2.0M;                                   // Maximum 2.0W
                    break;
                case CellMonTypes.GenMon8W:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 8.0M;                                   // Maximum 8.0W
                    break;
                case CellMonTypes.LongMon:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 7.0M;                                   // Maximum 7.0W
                    break;
                case CellMonTypes.BlockMonM8:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 7.0M;                                   // Maximum 7.0W
                    break;
                case CellMonTypes.BlockMonM14:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 7.5M;                                   // Maximum 7.5W
                    break;
                case CellMonTypes.LeafMon:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 8.0M;                                   // Maximum 8.0W
                    break;
                case CellMonTypes.ManyMon:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 8.0M;                                   // Maximum 8.0W
                    break;
                // default is stacked with Custom, so an unlisted type skips the field writes but,
                // unlike Custom, still takes the else branch below with the fallback 8 W limit and
                // the record's existing impedance.
                default:
                case CellMonTypes.Custom:
                    //Nothing to update
                    break;
            }

            // Custom passes the record's current BypassAmpLimit and 95 to RoundPeak, while every
            // other type passes its watt limit. In both cases BypassVoltLevel must already hold
            // the battery preset, which is why HardwareCellGroup calls PresetBattTypeParameters
            // first.
            if(setup.CellMonTypeID == CellMonTypes.Custom)
            {
                setup.BypassAmpLimit = BypassAmpHelper.RoundPeak(setup.BypassVoltLevel, setup.BypassImpedance, setup.BypassAmpLimit, 95M);
            }
            else
            {
                setup.BypassAmpLimit = BypassAmpHelper.RoundPeak(setup.BypassVoltLevel, setup.BypassImpedance, wattLimit);
            }
        }

        /// <summary>
        /// Provide default entity data for cell monitor type
        /// </summary>
        /// <param name="type">cell monitor type</param>
        public ICellGroupSetupSchema PresetCellMonTypeParameters(CellMonTypes type)
        {
            // Repeats the table of the overload above, applied to a new schema that holds only
            // CellMonTypeID. The two tables must be kept in step by hand.
            decimal wattLimit = 8;
            // No battery preset is applied to this record, so RoundPeak below receives the new
            // schema's initial BypassVoltLevel and, for Custom, its initial impedance and
            // BypassAmpLimit.
            var setup = new CellGroupSetupSchema() { CellMonTypeID = type, };

            switch (type)
            {
                case CellMonTypes.CellmateK9:
                    // Rated 1A, but shunt current limit results in reduced output with higher internal resistance
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 3.2 / 4.8 Ohm
                    wattLimit = 2.5M;                                   // meas 2.2W @ 3.65V
                    break;
                case CellMonTypes.CellmateK9LTO:
                    // Rated 1A, but shunt current limit results in reduced output with higher internal resistance
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 2.0M;                       // typ 1.9 / 2.1 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.Watchmon5:
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 2.2 / 5.5 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.Watchmon7:
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 2.2 / 5.5 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.Multimon8:
                    setup.BypassExtraAmpLimit = 0.5M;                   // typ 0.5A
                    setup.BypassImpedance = 4.0M;                       // typ 2.2 / 5.5 Ohm
                    wattLimit = 2.5M;                                   // Est 2.2W @ 3.65V
                    break;
                case CellMonTypes.GenMon2W:
                    setup.BypassExtraAmpLimit = 0.3M;                   // En8 bypass 1/3 typ 55R, short 0.65A long 0.33A
                    setup.BypassImpedance = 6.8M;                       // typ 55 Ohm
                    wattLimit = 2.0M;                                   // Maximum 2.0W
                    break;
                case CellMonTypes.GenMon8W:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 8.0M;                                   // Maximum 8.0W
                    break;
                case CellMonTypes.LongMon:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 7.0M;                                   // Maximum 7.0W
                    break;
                case CellMonTypes.BlockMonM8:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 7.0M;                                   // Maximum 7.0W
                    break;
                case CellMonTypes.BlockMonM14:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 7.5M;                                   // Maximum 7.5W
                    break;
                case CellMonTypes.LeafMon:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 8.0M;                                   // Maximum 8.0W
                    break;
                case CellMonTypes.ManyMon:
                    setup.BypassExtraAmpLimit = 0.8M;                   // En8 bypass 1/1 typ 26R short 4A long 1.8A
                    setup.BypassImpedance = 1.7M;                       // typ 26 Ohm
                    wattLimit = 8.0M;                                   // Maximum 8.0W
                    break;
                default:
                case CellMonTypes.Custom:
                    //Nothing to update
                    break;
            }

            if(setup.CellMonTypeID == CellMonTypes.Custom)
            {
                setup.BypassAmpLimit = BypassAmpHelper.RoundPeak(setup.BypassVoltLevel, setup.BypassImpedance, setup.BypassAmpLimit, 95M);
            }
            else
            {
                setup.BypassAmpLimit = BypassAmpHelper.RoundPeak(setup.BypassVoltLevel, setup.BypassImpedance, wattLimit);
            }

            // Returned through the interface type; callers wanting battery-dependent values should
            // use the in-place overload on a record whose battery type is already set.
            return setup;
        }

        /// <summary>
        /// Provide default entity data for hardware type combinations
        /// </summary>
        /// <param name="shuntType">shunt monitor model</param>
        /// <param name="nomCapacity_mAh">nominal capacity in mAh, zero for default</param>
        /// <returns></returns>
        public ShuntSetupSchema HardwareShunt(ShuntTypes shuntType, decimal nomCapacity_mAh)
        {
            // Fills fixed recalibration, filter and SOC defaults first, then hands the record to
            // PresetShuntTypeParameters for the values that depend on the shunt type.
            ShuntSetupSchema result = new ShuntSetupSchema();

            // Multimon8 ignores the requested shuntType and forces None, which selects the None
            // row in PresetShuntTypeParameters and turns the shunt-voltage monitor flags off in
            // any control preset built from this record.
            if(_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Force to no shunt type, must be canbus driven
                result.ShuntTypeID = ShuntTypes.None;
            }
            else
            {
                result.ShuntTypeID = shuntType;
            }
            result.ReverseFlow = false;
            result.MonitorInBypassRecal = true;
            result.MonitorSocHiRecal = true;
            result.MonitorSocLoRecal = true;
            result.FilterVolt = ShuntFilterVoltModes.Live;
            result.FilterAmp = ShuntFilterAmpModes.Live;
            // The idle thresholds are set before PresetShuntTypeParameters because that call
            // rounds them to the decimal places of the chosen shunt's amp scale.
            result.ChargeIdle = 0.4M;
            result.DischgIdle = 0.9M;
            result.SocHiRecal = 101.5M;
            result.SocLoRecal = -1.5M;
            result.SocCountLo = 35;
            result.SocCountHi = 85;
            // The capacity drives later presets: ControlCritical multiplies C-rates by it to get
            // peak currents.
            result.NomCapacity_mAh = nomCapacity_mAh;

            // Zero means use the default of 8000 mAh; for example ControlCritical then turns a 1.5
            // C charge rate into 1.5 × 8000 / 1000 = 12.0 A.
            if(result.NomCapacity_mAh == 0)
            {
                result.NomCapacity_mAh = 8000;
            }

            // Must come last, since it fills the per-type granularity, limit and scale fields and
            // then rounds the idle values set above.
            PresetShuntTypeParameters(result);

            return result;
        }

        /// <summary>
        /// Private helper, provides default entity data for shunt type
        /// </summary>
        /// <param name="setup">target preset</param>
        internal void PresetShuntTypeParameters(ShuntSetupSchema setup)
        {
            // Each listed shunt type writes six granularity factors, three Max16 limits and two
            // Scale16 factors. Custom and any other unlisted type match no case and keep the
            // values the record already carries.
            switch(setup.ShuntTypeID)
            {
                case ShuntTypes.SFP102MOD:
                    setup.Granularity_amp = 0.0447f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = 0.0028810f;
                    setup.Granularity_va = 0.0000000012878f;
                    setup.Granularity_vah = 4.47195e-16f;

                    setup.Max16_Volt = 15000;
                    setup.Max16_Charge = 36500;
                    setup.Max16_Dischg = 36500;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // Max16_Charge divided by Scale16_amp gives the peak current ControlCritical
                // allows for the shunt; here 50000 / 100 = 500 A, against 365 A for SFP102MOD.
                case ShuntTypes.SFP101EVB:
                    setup.Granularity_amp = 0.0625f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = 0.0028810f;
                    setup.Granularity_va = 0.0000000018006f;
                    setup.Granularity_vah = 4.472e-16f;

                    setup.Max16_Volt = 15000;
                    setup.Max16_Charge = 50000;
                    setup.Max16_Dischg = 50000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // Drops the amp scale to 10, so its 15000 limit becomes a 1500 A peak in
                // ControlCritical, and ChargeIdle and DischgIdle are rounded to one decimal
                // instead of two.
                case ShuntTypes.SFP101EVB_25:
                    setup.Granularity_amp = 0.17881f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = 0.0028810f;
                    setup.Granularity_va = 0.0000000051521f;
                    setup.Granularity_vah = 4.472e-16f;

                    setup.Max16_Volt = 15000;
                    setup.Max16_Charge = 15000;
                    setup.Max16_Dischg = 15000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                // The 4K and 3K variants keep the SFP102MOD current factors but use a volt scale
                // of 10 with smaller voltage limits, so ControlCritical's volt ceiling rises to
                // 65535 / 10.
                case ShuntTypes.SFP102MOD_4K:
                    setup.Granularity_amp = 0.0447f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = 0.0014348f;
                    setup.Granularity_va = 0.0000000006413600f;
                    setup.Granularity_vah = 2.2271e-16f;

                    setup.Max16_Volt = 7500;
                    setup.Max16_Charge = 36500;
                    setup.Max16_Dischg = 36500;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 10;
                    break;

                case ShuntTypes.SFP102MOD_3K:
                    setup.Granularity_amp = 0.0447f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = 0.0011481f;
                    setup.Granularity_va = 0.0000000005132000f;
                    setup.Granularity_vah = 1.7821e-16f;

                    setup.Max16_Volt = 4500;
                    setup.Max16_Charge = 36500;
                    setup.Max16_Dischg = 36500;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 10;
                    break;

                // Same magnitudes as SFP102MOD, but the volt, VA and VAh granularities are
                // negated; the amp, mAh and temperature factors stay positive.
                case ShuntTypes.SFP102MOD_NEG:
                    setup.Granularity_amp = 0.0447f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = -0.0028810f;
                    setup.Granularity_va = -0.0000000012878f;
                    setup.Granularity_vah = -4.47195e-16f;

                    setup.Max16_Volt = 15000;
                    setup.Max16_Charge = 36500;
                    setup.Max16_Dischg = 36500;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // Doubles the SFP102MOD amp and mAh factors and lowers the charge and discharge
                // limits to 7000, giving a 70 A peak at scale 100.
                case ShuntTypes.SFP102MOD_DS:
                    setup.Granularity_amp = 0.0894f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000031044444f;
                    setup.Granularity_volt = 0.0028810f;
                    setup.Granularity_va = 0.0000000025756f;
                    setup.Granularity_vah = 8.9439e-16f;

                    setup.Max16_Volt = 15000;
                    setup.Max16_Charge = 7000;
                    setup.Max16_Dischg = 7000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // The ShuntMon rows use a temperature factor of 1 rather than the small factor of
                // the SFP rows, and their peaks work out to their model ratings: 50000 / 100 = 500
                // A here.
                case ShuntTypes.ShuntMon500A:
                    setup.Granularity_mAh = 0.00000000051711901f;
                    setup.Granularity_amp = 0.0018616300f;
                    setup.Granularity_volt = 0.0022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000416580f;
                    setup.Granularity_vah = 1.1572e-17f;

                    setup.Max16_Volt = 65000;
                    setup.Max16_Charge = 50000;
                    setup.Max16_Dischg = 50000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // A scale of 10 lets a 10000 limit express 1000 A; the 2000A row below likewise
                // gives 20000 / 10 = 2000 A.
                case ShuntTypes.ShuntMon1000A:
                    setup.Granularity_mAh = 0.00000000103424f;
                    setup.Granularity_amp = 0.00372326f;
                    setup.Granularity_volt = 0.0022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.00000000008331520f;
                    setup.Granularity_vah = 2.3144e-17f;

                    setup.Max16_Volt = 65000;
                    setup.Max16_Charge = 10000;
                    setup.Max16_Dischg = 10000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.ShuntMon2000A:
                    setup.Granularity_mAh = 0.000000002068480f;
                    setup.Granularity_amp = 0.00744652f;
                    setup.Granularity_volt = 0.0022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000001666304f;
                    setup.Granularity_vah = 4.6288e-17f;

                    setup.Max16_Volt = 65000;
                    setup.Max16_Charge = 20000;
                    setup.Max16_Dischg = 20000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.ShuntMon250A:
                    setup.Granularity_mAh = 0.000000000258560f;
                    setup.Granularity_amp = 0.0009308150f;
                    setup.Granularity_volt = 0.0022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000208288f;
                    setup.Granularity_vah = 5.786e-18f;

                    setup.Max16_Volt = 65000;
                    setup.Max16_Charge = 25000;
                    setup.Max16_Dischg = 25000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // The LV rows keep the matching ShuntMon current factors but use a finer volt
                // factor and an 8500 voltage limit.
                case ShuntTypes.ShuntMon500LV:
                    setup.Granularity_mAh = 0.00000000051711901f;
                    setup.Granularity_amp = 0.0018616300f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 7.000762e-12f;
                    setup.Granularity_vah = 1.9447122e-18f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 50000;
                    setup.Max16_Dischg = 50000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.ShuntMon1000LV:
                    setup.Granularity_mAh = 0.00000000103424f;
                    setup.Granularity_amp = 0.00372326f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 1.40013895e-11f;
                    setup.Granularity_vah = 3.8894243e-18f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 10000;
                    setup.Max16_Dischg = 10000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.ShuntMon2000LV:
                    setup.Granularity_mAh = 0.000000002068480f;
                    setup.Granularity_amp = 0.00744652f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000280027790f;
                    setup.Granularity_vah = 7.778849e-18f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 20000;
                    setup.Max16_Dischg = 20000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.ShuntMon250LV:
                    setup.Granularity_mAh = 0.000000000258560f;
                    setup.Granularity_amp = 0.0009308150f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000035003474f;
                    setup.Granularity_vah = 9.723561e-19f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 25000;
                    setup.Max16_Dischg = 25000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.ShuntMon500UHV:
                    setup.Granularity_mAh = 0.00000000051711901f;
                    setup.Granularity_amp = 0.0018616300f;
                    setup.Granularity_volt = 0.00022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000416580f;
                    setup.Granularity_vah = 1.1572e-17f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 50000;
                    setup.Max16_Dischg = 50000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 10;
                    break;

                // Both simulator types use the ShuntMon500A factors but lower the charge and
                // discharge limits to 11000.
                case ShuntTypes.SHUNT_Simulator_Quick:
                    setup.Granularity_mAh = 0.00000000051711901f;
                    setup.Granularity_amp = 0.0018616300f;
                    setup.Granularity_volt = 0.0022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000416580f;
                    setup.Granularity_vah = 1.1572e-17f;

                    setup.Max16_Volt = 65000;
                    setup.Max16_Charge = 11000;
                    setup.Max16_Dischg = 11000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.SHUNT_Simulator_Normal:
                    setup.Granularity_mAh = 0.00000000051711901f;
                    setup.Granularity_amp = 0.0018616300f;
                    setup.Granularity_volt = 0.0022376900f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000416580f;
                    setup.Granularity_vah = 1.1572e-17f;

                    setup.Max16_Volt = 65000;
                    setup.Max16_Charge = 11000;
                    setup.Max16_Dischg = 11000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                // Each CanbusInvert row repeats the matching ShuntMon LV row value for value, so a
                // change to one should be mirrored in the other.
                case ShuntTypes.CanbusInvert500LV:
                    setup.Granularity_mAh = 0.00000000051711901f;
                    setup.Granularity_amp = 0.0018616300f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 7.000762e-12f;
                    setup.Granularity_vah = 1.9447122e-18f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 50000;
                    setup.Max16_Dischg = 50000;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.CanbusInvert1000LV:
                    setup.Granularity_mAh = 0.00000000103424f;
                    setup.Granularity_amp = 0.00372326f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 1.40013895e-11f;
                    setup.Granularity_vah = 3.8894243e-18f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 10000;
                    setup.Max16_Dischg = 10000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                case ShuntTypes.CanbusInvert2000LV:
                    setup.Granularity_mAh = 0.000000002068480f;
                    setup.Granularity_amp = 0.00744652f;
                    setup.Granularity_volt = 0.00037605103f;
                    setup.Granularity_celcius = 1;
                    setup.Granularity_va = 0.0000000000280027790f;
                    setup.Granularity_vah = 7.778849e-18f;

                    setup.Max16_Volt = 8500;
                    setup.Max16_Charge = 20000;
                    setup.Max16_Dischg = 20000;

                    setup.Scale16_amp = 10;
                    setup.Scale16_volt = 100;
                    break;

                // None gets exactly the SFP102MOD row, so controls built against a shunt of type
                // None still see nonzero scales for their 65535 / scale ceilings.
                case ShuntTypes.None:
                    setup.Granularity_amp = 0.0447f;
                    setup.Granularity_celcius = 0.000030518f;
                    setup.Granularity_mAh = 0.000000015522222f;
                    setup.Granularity_volt = 0.0028810f;
                    setup.Granularity_va = 0.0000000012878f;
                    setup.Granularity_vah = 4.47195e-16f;

                    setup.Max16_Volt = 15000;
                    setup.Max16_Charge = 36500;
                    setup.Max16_Dischg = 36500;

                    setup.Scale16_amp = 100;
                    setup.Scale16_volt = 100;
                    break;
            }

            // The power limits and power scale are the same for every type, Custom included, so
            // they are set after the switch.
            setup.Max16Pw_Charge = 30000;
            setup.Max16Pw_Dischg = 30000;

            setup.Scale16_pw = 1000;

            // DecimalPt maps amp scale 100 to two decimals and 10 to one. With scale 10, an idle
            // of 0.45 becomes 0.4 under Math.Round's default to-even midpoint rule. Any unmapped
            // scale rounds to whole amps.
            int maxdec = DecimalPt((ushort) setup.Scale16_amp);
            
            setup.ChargeIdle = Math.Round(setup.ChargeIdle, maxdec);
            setup.DischgIdle = Math.Round(setup.DischgIdle, maxdec);
        }

        /// <summary>
        /// Provide default HW expansion setup data, using model type
        /// </summary>
        /// <returns>hardware expansion preset</returns>
        public ExpansionSetupSchema HardwareExpansion()
        {
            // All relays, outputs and inputs start unassigned and both analog inputs at 0; only
            // the extension template, plus two outputs on Watchmon1, depend on the model.
            ExpansionSetupSchema result = new ExpansionSetupSchema();

            result.NeoPixelExtStatusMode = NeoPixelExtStatusModes.None;
            result.Relay1 = RelayAssignments.None;
            result.Relay2 = RelayAssignments.None;
            result.Relay3 = RelayAssignments.None;
            result.Relay4 = RelayAssignments.None;
            result.Output5 = RelayAssignments.None;
            result.Output6 = RelayAssignments.None;
            result.Output7 = RelayAssignments.None;
            result.Output8 = RelayAssignments.None;
            result.Output9 = RelayAssignments.None;
            result.Output10 = RelayAssignments.None;
            result.Input1 = ExtensionInputOptions.None;
            result.Input2 = ExtensionInputOptions.None;
            result.Input3 = ExtensionInputOptions.None;
            result.Input4 = ExtensionInputOptions.None;
            result.Input5 = ExtensionInputOptions.None;
            result.Input6 = ExtensionInputOptions.None;
            result.InputAIN1 = 0;
            result.InputAIN2 = 0;

            // An unlisted model matches no case and leaves ExtensionTemplate at the schema's
            // initial value.
            switch (_stats.SupervisorFwModel)
            {
                case SupervisorModels.None:
                    result.ExtensionTemplate = ExtensionTemplateOptions.None;
                    break;
                case SupervisorModels.Watchmon1:
                    result.ExtensionTemplate = ExtensionTemplateOptions.ExpansionBoard12R1;
                    // Watchmon1 is the only model that also assigns outputs: output 5 and output 6
                    // get the paired critical pulse-off and pulse-on roles.
                    result.Output5 = RelayAssignments.CriticalPulseOff;
                    result.Output6 = RelayAssignments.CriticalPulseOn;
                    break;
                case SupervisorModels.Watchmon2:
                    result.ExtensionTemplate = ExtensionTemplateOptions.WatchMonCmC20;
                    break;
                case SupervisorModels.Watchmon3:
                    result.ExtensionTemplate = ExtensionTemplateOptions.WatchMonCmC30;
                    break;
                case SupervisorModels.Watchmon4:
                    result.ExtensionTemplate = ExtensionTemplateOptions.WatchMon4;
                    break;
                case SupervisorModels.Watchmon5:
                    result.ExtensionTemplate = ExtensionTemplateOptions.WatchMon5;
                    break;
                case SupervisorModels.Watchmon6:
                    result.ExtensionTemplate = ExtensionTemplateOptions.None;
                    break;
                case SupervisorModels.Watchmon7:
                    result.ExtensionTemplate = ExtensionTemplateOptions.WatchMon7;
                    break;
                case SupervisorModels.Multimon8:
                    result.ExtensionTemplate = ExtensionTemplateOptions.None;
                    break;
                case SupervisorModels.WatchmonCore:
                    result.ExtensionTemplate = ExtensionTemplateOptions.WatchmonCore;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Provide default HW comms channel setup data, using model type
        /// </summary>
        /// <param name="canbusMode">selected canbus template</param>
        /// <param name="showMqtt">current user has paid membership</param>
        /// <returns></returns>
        public CommsChSetupSchema HardwareCommsCh(CanbusModes canbusMode, bool showMqtt)
        {
            CommsChSetupSchema result = new CommsChSetupSchema();

            result.CanbusMode = canbusMode;
            // Runs before the Weco override. PresetCanbusModes fills addresses only while
            // CanbusRemoteAddr is zero, so setting 1 first would make it skip the whole address
            // table for this record.
            PresetCanbusModes(result);
            if(canbusMode == CanbusModes.Weco)
            {
                // Weco's case in PresetCanbusModes sets no address, so its remote address of 1 is
                // applied here, after the preset.
                result.CanbusRemoteAddr = 1;
            }

            // Wi-Fi broadcasts verbosely over UDP by default while USB broadcasting stays off,
            // whatever canbus mode or membership applies.
            result.WifiBroadcastMode = WifiBroadcastModes.Verbose;
            result.WifiUdpTxBroadcast = true;
            result.UsbTxBroadcast = false;

            // MQTT broadcast is turned on in normal mode only when the caller passes true;
            // otherwise both the transmit flag and the mode are disabled.
            if (showMqtt)
            {
                result.MqttTxBroadcast = true;
                result.MqttBroadcastMode = MqttBroadcastModes.Normal;
            }
            else
            {
                result.MqttTxBroadcast = false;
                result.MqttBroadcastMode = MqttBroadcastModes.Disabled;
            }

            return result;
        }

        /// <summary>
        /// Update preset entity parameters for canbus mode
        /// </summary>
        /// <param name="setup">target preset</param>
        public void PresetCanbusModes(ICommsChSetupSchema setup)
        {
            // Any mode other than None turns canbus transmit on. This runs on every call, even
            // when the address block below is skipped.
            setup.CanbusTxBroadcast = setup.CanbusMode != CanbusModes.None;

            // Addresses are preset only while the remote address is zero, so an address the user
            // entered survives a later call. Modes that write remote address 0 stay eligible on a
            // later call, while modes that write a nonzero remote address, such as BrusaNLG5, are
            // skipped from then on.
            if(setup.CanbusRemoteAddr == 0)
            {
                switch (setup.CanbusMode)
                {
                    // The listed modes and any unlisted value change nothing; CanbusBaseAddr and
                    // CanbusGroupAddr keep their prior values.
                    default:
                    case CanbusModes.None:
                    case CanbusModes.Native:
                    case CanbusModes.ElconTCCharger:
                    case CanbusModes.EnPowerCharger500k:
                    case CanbusModes.SolaxPowerSK:
                    case CanbusModes.SmaSunnyIslandV31:
                    case CanbusModes.EnPowerCharger250k:
                    case CanbusModes.SolaxPowerSK_Limited:
                    case CanbusModes.Lychee_SMA_LG_Solax:
                    case CanbusModes.Eltek2000HE:
                    case CanbusModes.NativeEnphase2000:
                    case CanbusModes.Victron250k:
                    case CanbusModes.VictronCCGX:
                    case CanbusModes.RedbackSH5000:
                    case CanbusModes.Goodwe:
                    case CanbusModes.ImeonSma:
                    case CanbusModes.SofarME3000SP:
                    case CanbusModes.PylonTechSMA:
                    case CanbusModes.SmaSunnyBoyStorage:
                    case CanbusModes.ElconTCCharger500:
                    case CanbusModes.IngeTeam:
                    case CanbusModes.Sigineer:
                    case CanbusModes.GoodweEH:
                    case CanbusModes.InverterSimulatorVictron:
                    case CanbusModes.StuderXCom:
                    case CanbusModes.AtessInverter:
                    case CanbusModes.PylonHV:
                    case CanbusModes.BydEss:
                    case CanbusModes.QuadatorRaceCar:
                    case CanbusModes.Weco:
                    case CanbusModes.Soltaro:
                    case CanbusModes.MppSolarLiA:
                    case CanbusModes.PylonHV250K:
                    case CanbusModes.TbbPower:
                        //Nothing to update
                        break;
                    case CanbusModes.BrusaNLG5:
                        setup.CanbusRemoteAddr = 0x0610;
                        break;
                    case CanbusModes.BrusaNLG6:
                        setup.CanbusRemoteAddr = 0x0700;
                        break;
                    // Sets remote and base addresses only, so CanbusGroupAddr keeps whatever the
                    // record held; the three Orion and Quadator charger cases below do the same.
                    case CanbusModes.ProjectRenverixTrainBrusa:
                        setup.CanbusRemoteAddr = 0x0700;
                        setup.CanbusBaseAddr = 0x0500;
                        break;
                    // The master, slave and Native2 cases set remote 0 plus a base and group
                    // address; the three slave modes share base 0x540 and group 0x520.
                    case CanbusModes.VictronMasterSlave:
                        setup.CanbusRemoteAddr = 0;
                        setup.CanbusBaseAddr = 0x0500;
                        setup.CanbusGroupAddr = 0x0520;
                        break;
                    case CanbusModes.QuadatorMasterSupervisor:
                        setup.CanbusRemoteAddr = 0;
                        setup.CanbusBaseAddr = 0x400;
                        setup.CanbusGroupAddr = 0x550;
                        break;
                    case CanbusModes.SlaveQuadator:
                        setup.CanbusRemoteAddr = 0;
                        setup.CanbusBaseAddr = 0x540;
                        setup.CanbusGroupAddr = 0x520;
                        break;
                    case CanbusModes.SlaveMultiMon:
                        setup.CanbusRemoteAddr = 0;
                        setup.CanbusBaseAddr = 0x540;
                        setup.CanbusGroupAddr = 0x520;
                        break;
                    case CanbusModes.SlaveAggregated:
                        setup.CanbusRemoteAddr = 0;
                        setup.CanbusBaseAddr = 0x540;
                        setup.CanbusGroupAddr = 0x520;
                        break;
                    case CanbusModes.Native2:
                        setup.CanbusRemoteAddr = 0;
                        setup.CanbusBaseAddr = 0x500;
                        setup.CanbusGroupAddr = 0x520;
                        break;
                    case CanbusModes.OrionBrusaNLG5:
                        setup.CanbusRemoteAddr = 0x0610;
                        setup.CanbusBaseAddr = 0x300;
                        break;
                    case CanbusModes.OrionElcon:
                        setup.CanbusRemoteAddr = 0x0000;
                        setup.CanbusBaseAddr = 0x300;
                        break;
                    case CanbusModes.QuadatorBrusaNLG5:
                        setup.CanbusRemoteAddr = 0x0610;
                        setup.CanbusBaseAddr = 0x300;
                        break;
                    // The two PELDAREL modes share remote 0x700 and group 0x520 and differ only in
                    // base address.
                    case CanbusModes.PELDARELMasterSupervisor:
                        setup.CanbusRemoteAddr = 0x700;
                        setup.CanbusBaseAddr = 0x500;
                        setup.CanbusGroupAddr = 0x520;
                        break;
                    case CanbusModes.PELDARELDualMaster:
                        setup.CanbusRemoteAddr = 0x700;
                        setup.CanbusBaseAddr = 0x5f0;
                        setup.CanbusGroupAddr = 0x520;
                        break;
                }
            }
        }

        /// <summary>
        /// Provides default data for time synchronisation, contains timezone code to utc mappings
        /// </summary>
        /// <returns>preset time sync setup</returns>
        public TimeSyncSetupSchema TimeSync()
        {
            var result = new TimeSyncSetupSchema();

            // Get device clock settings
            var d = DateTime.Now;
            // Only the standard offset is used. BaseUtcOffset excludes daylight saving, so the
            // generated rule text is the same in summer and winter.
            var o = TimeZoneInfo.Local.BaseUtcOffset;
            // hasDST decides below whether a matched template's daylight rule is stored and
            // whether the record claims DST support.
            bool hasDST = TimeZoneInfo.Local.SupportsDaylightSavingTime;
            bool isDST = TimeZoneInfo.Local.IsDaylightSavingTime(d);

            // Generate rule text for base UTC format only, no DST, only whole hours for most zones
            // Does not directly map to NTP timezone files, but used for programming RTC
            // Used to identify matching timezone for NTP manual entry
            var str = new StringBuilder();
            // The hour is negated, so a local offset of +10:00 yields UTC-10, -05:00 yields UTC5
            // and zero yields UTC0; N0 prints no decimals. Minutes are appended only when nonzero,
            // so +05:30 gives UTC-5:30.
            str.AppendFormat("UTC{0:N0}", -o.Hours);
            if (o.Minutes != 0) str.AppendFormat(":{0:N0}", o.Minutes);
            var TzRuleText = str.ToString();

            // Search for matching area and utc overlay
            var template = TimeZoneGenericSource.Items.Find(x => x.AreaID == 1 && x.StandardRule == TzRuleText);
            // With no match the record falls back to area 1, location 49 and the generated rule
            // text, with DST forced off whatever the local zone supports.
            if (template == null)
            {
                // Not found, force to manual UTC standard
                result.HasDST = false;
                result.AreaID = 1;
                result.LocationID = 49;
                result.TzRule = TzRuleText;
            }
            else
            {
                // Found match, can use matching location with DST support (if applicable)
                result.HasDST = hasDST;
                result.AreaID = template.AreaID;
                result.LocationID = template.LocationID;
                // When the local zone observes DST, the template's daylight rule is stored instead
                // of its standard rule.
                result.TzRule = hasDST ? template.DaylightRule : template.StandardRule;
            }
            // Both branches enable web sync against the public NTP pool, keep external RTC sync
            // enabled and disable toolkit sync.
            result.HasWebSync = true;
            result.DisableSyncExtRtc = false;
            result.DisableSyncToolkit = true;
            result.Server = "pool.ntp.org";
            return result;
        }

        /// <summary>
        /// Provides preset for payload and publish timing
        /// </summary>
        /// <param name="IsPaid">defult to paid features</param>
        /// <returns>preset payload timing setup</returns>
        public MqttTimingSetupSchema MqttTiming(bool IsPaid = false)
        {
            var result = new MqttTimingSetupSchema();

            // The setup limits are shared by the paid and free presets.
            result.SetupMin = 300;
            result.SetupMax = -10080;

            // Paid and free presets share most intervals. They differ in the two flag words,
            // Active_SlowMax (300 against 900), Active_CellNodeMin (60 against 300), DeviceFlags
            // and LicenseRef; every background interval is the same in both.
            if (IsPaid)
            {
                result.Active_FlagA = 0x0025;  // AutoSummary + IsPayloadRatio
                result.Active_StatusMin = 60;
                result.Active_StatusMax = 900;
                result.Active_SlowMax = 300;
                result.Active_SessionNom = 360;
                result.Active_CellNodeMin = 60;
                result.Active_CellNodeMax = 3600;
                result.Active_CellNodeBypMax = 28800;
                result.Bkgnd_FlagA = 0x0025;  // AutoSummary + IsPayloadRatio
                result.Bkgnd_StatusMin = 600;
                result.Bkgnd_StatusMax = 3600;
                result.Bkgnd_SlowMax = 900;
                result.Bkgnd_SessionNom = 1800;
                result.Bkgnd_CellNodeMin = 600;
                result.Bkgnd_CellNodeMax = 3600;
                result.Bkgnd_CellNodeBypMax = 28800;
                result.DeviceFlags = 7;        // Free 3
                result.LicenseRef = 3;
            } else
            {
                result.Active_FlagA = 0x0001;  // AutoSummary
                result.Active_StatusMin = 60;
                result.Active_StatusMax = 900;
                result.Active_SlowMax = 900;
                result.Active_SessionNom = 360;
                result.Active_CellNodeMin = 300;
                result.Active_CellNodeMax = 3600;
                result.Active_CellNodeBypMax = 28800;
                result.Bkgnd_FlagA = 0x0001;  // AutoSummary
                result.Bkgnd_StatusMin = 600;
                result.Bkgnd_StatusMax = 3600;
                result.Bkgnd_SlowMax = 900;
                result.Bkgnd_SessionNom = 1800;
                result.Bkgnd_CellNodeMin = 600;
                result.Bkgnd_CellNodeMax = 3600;
                result.Bkgnd_CellNodeBypMax = 28800;
                result.DeviceFlags = 1;        // Free 1E
                result.LicenseRef = 2;
            }
            return result;
        }

        /// <summary>
        /// Provide default ControlCritical setup for optimal performance
        /// </summary>
        /// <param name="cellGroup">cell group setup</param>
        /// <param name="shunt">shunt setup</param>
        /// <returns>ControlCritical preset</returns>
        public ControlCriticalSetupSchema ControlCritical(ICellGroupSetupSchema cellGroup, IShuntSetupSchema shunt)
        {
            ControlCriticalSetupSchema result = new ControlCriticalSetupSchema();

            // Multimon8 gets only the four temperature fields set to -40 and returns; every other
            // field keeps the schema's initial value.
            if(_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Sentinels
                result.CellTempLo = -40;
                result.CellTempHi = -40;
                result.AmbientTempLo = -40;
                result.AmbientTempHi = -40;
                return result;
            }

            // Automatic control with auto recovery; the overdue and restart monitors stay off, and
            // the recovery limits are fixed and do not scale with capacity.
            result.ControlMode = ControlModes.Auto;
            result.StartTimerInterval = 45000;
            result.StopTimerInterval = 120000;
            result.PrechargeTimeInterval = 2000;
            result.TimeoutManualOverride = 300000;
            result.AutoRecovery = true;
            result.IgnoreCellsOverdue = false;
            result.IgnoreShuntOverdue = false;
            result.MonitorRemoteOverdue = false;
            result.MonitorRestart = false;
            result.RemoteCriticalWakeSleep = false;
            result.SkipStartupPreload = false;
            result.StopChgDisPriorOff = false;
            result.RecoverSupplyGapVolt = 0.0M;
            result.RecoverShuntChargeLimit = 2.0M;
            result.RecoverShuntDischgLimit = 15.0M;

            // Custom widens the user's cell limits by 0.05 V each way, so LoCellVolt 2.5 and
            // HiCellVolt 3.65 give 2.45 and 3.70. Listed types use fixed values. An unlisted type
            // leaves both at their initial values, which still feed the shunt and supply voltages
            // below.
            switch (cellGroup.BattTypeID)
            {
                case BattTypes.Custom:
                    result.CellVoltLo = (cellGroup.LoCellVolt - 0.05M);
                    result.CellVoltHi = (cellGroup.HiCellVolt + 0.05M);
                    break;
                case BattTypes.LiFePo4Typical:
                    result.CellVoltLo = 2.5M;
                    result.CellVoltHi = 3.75M;
                    break;
                case BattTypes.LiFePo4LongLife:
                    result.CellVoltLo = 2.5M;
                    result.CellVoltHi = 3.75M;
                    break;
                case BattTypes.LiIonPerformance:
                    result.CellVoltLo = 2.7M;
                    result.CellVoltHi = 4.25M;
                    break;
                case BattTypes.LiIonLongLife:
                    result.CellVoltLo = 2.7M;
                    result.CellVoltHi = 4.2M;
                    break;
                case BattTypes.LtoTypical:
                    result.CellVoltLo = 1.5M;
                    result.CellVoltHi = 2.9M;
                    break;
            }
            // Critical temperature limits are the widest of the control presets: cells -10 to 55
            // here, against 0 to 45 in ControlCharge and -5 to 50 in ControlDischarge.
            result.CellTempLo = (-10);
            result.CellTempHi = 55;
            result.AmbientTempLo = (-15);
            result.AmbientTempHi = 65;

            // Shunt
            result.ShuntVoltLo = Math.Round(result.CellVoltLo * cellGroup.NomCellsInSeries, 1);
            result.ShuntVoltHi = Math.Round(result.CellVoltHi * cellGroup.NomCellsInSeries, 1);
            result.ShuntVoltLoIdle = Math.Round(cellGroup.NomCellVolt * cellGroup.NomCellsInSeries, 1);
            // A 16-bit value scaled by Scale16_volt cannot exceed 65535 / scale, roughly 655 V at
            // scale 100 and 6553 V at scale 10, so each pack voltage is capped there. Scale16_volt
            // must be nonzero.
            var maxVolt = 65535 / shunt.Scale16_volt;
            if(result.ShuntVoltLo > maxVolt)
            {
                result.ShuntVoltLo = maxVolt;
            }
            if(result.ShuntVoltHi > maxVolt)
            {
                result.ShuntVoltHi = maxVolt;
            }
            if(result.ShuntVoltLoIdle > maxVolt)
            {
                result.ShuntVoltLoIdle = maxVolt;
            }

            // Supply
            result.SupplyVoltLo = Math.Round(result.CellVoltLo * cellGroup.NomCellsInSeries, 1);
            result.SupplyVoltHi = Math.Round(result.CellVoltHi * cellGroup.NomCellsInSeries, 1);
            if (result.SupplyVoltHi > 60)
            {
                // High voltage wide input range version
                result.SupplyVoltLo = 9.0M;
                result.SupplyVoltHi = 16.0M;
            }

            // Charge and discharge C-rates are 1.0 and 1.5 for LiIonLongLife, 0.5 and 1.0 for
            // LiFePo4LongLife, and 1.5 and 3.0 for every other type, Custom included.
            switch (cellGroup.BattTypeID)
            {
                case BattTypes.LiIonLongLife:
                    result.ShuntCrateCharge = 1.0M;
                    result.ShuntCrateDischg = 1.5M;
                    break;
                case BattTypes.LiFePo4LongLife:
                    result.ShuntCrateCharge = 0.5M;
                    result.ShuntCrateDischg = 1.0M;
                    break;
                default:
                    result.ShuntCrateCharge = 1.5M;
                    result.ShuntCrateDischg = 3.0M;
                    break;
            }
            // Peak amps are C-rate times capacity in Ah, rounded to 0.1. For LiFePo4LongLife at
            // 8000 mAh this gives 0.5 × 8 = 4.0 A for charge and 1.0 × 8 = 8.0 A for discharge.
            result.ShuntPeakCharge = Math.Round(result.ShuntCrateCharge * shunt.NomCapacity_mAh / 1000, 1);
            result.ShuntPeakDischg = Math.Round(result.ShuntCrateDischg * shunt.NomCapacity_mAh / 1000, 1);

            // Same 16-bit ceiling as the voltages, using the amp scale: roughly 655 A at scale
            // 100, and Scale16_amp must be nonzero.
            var maxAmp = 65535 / shunt.Scale16_amp;
            if (result.ShuntPeakCharge > maxAmp)
            {
                result.ShuntPeakCharge = maxAmp;
            }
            if (result.ShuntPeakDischg > maxAmp)
            {
                result.ShuntPeakDischg = maxAmp;
            }

            // Check Shunt config limit alignment
            switch (shunt.ShuntTypeID)
            {
                case ShuntTypes.None:
                case ShuntTypes.Custom:
                    // No shunt limitations
                    break;
                // For real shunt types, each peak is capped at Max16 / Scale16_amp and its C-rate
                // is recomputed from the capped peak so the two stay consistent. An SFP102MOD
                // (36500 / 100 = 365 A) on a 1000 Ah LiFePo4LongLife pack wants 500 A, is capped
                // to 365 A, and its charge rate becomes 0.4.
                default:
                    // Adjust shunt charge limits
                    var pkCharge = shunt.Max16_Charge / shunt.Scale16_amp;
                    var pkDischg = shunt.Max16_Dischg / shunt.Scale16_amp;

                    if (result.ShuntPeakCharge > pkCharge)
                    {
                        result.ShuntPeakCharge = pkCharge;
                        result.ShuntCrateCharge = Math.Round(result.ShuntPeakCharge / (shunt.NomCapacity_mAh / 1000), 1);
                    }
                    if (result.ShuntPeakDischg > pkDischg)
                    {
                        result.ShuntPeakDischg = pkDischg;
                        result.ShuntCrateDischg = Math.Round(result.ShuntPeakDischg / (shunt.NomCapacity_mAh / 1000), 1);
                    }
                    break;
            }

            // Cell voltage and cell temperature trips are armed by default. Ambient, supply, idle,
            // peak and SOC trips are left off, and both shunt-voltage trips follow whether a shunt
            // type is set.
            result.MonitorCellVoltLo = true;
            result.MonitorCellVoltHi = true;
            result.MonitorCellTempLo = true;
            result.MonitorCellTempHi = true;
            result.MonitorAmbientLo = false;
            result.MonitorAmbientHi = false;
            result.MonitorSupplyLo = false;
            result.MonitorSupplyHi = false;
            result.MonitorShuntVoltLo = shunt.ShuntTypeID != ShuntTypes.None;
            result.MonitorShuntVoltHi = result.MonitorShuntVoltLo;
            result.MonitorShuntVoltLoIdle = false;
            result.MonitorShuntPeakCharge = false;
            result.MonitorShuntPeakDischg = false;
            result.MonitorShuntSocLo = false;

            return result;
        }

        /// <summary>
        /// Helper to determine if sensor present
        /// </summary>
        /// <returns></returns>
        public bool HasAmbientSensor()
        {
            // Defaults to true for None and any unlisted model; only the four listed models report
            // no ambient sensor, and ControlThermal uses the answer to arm its ambient monitors.
            bool result = true;
            switch (_stats.SupervisorFwModel)
            {
                case SupervisorModels.Watchmon5:
                case SupervisorModels.Watchmon6:
                case SupervisorModels.Watchmon7:
                case SupervisorModels.Multimon8:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Provide default ControlCharge setup for optimal performance
        /// </summary>
        /// <param name="cellGroup">cell group setup</param>
        /// <param name="shunt">shunt setup</param>
        /// <returns>ControlCharge preset</returns>
        public ControlChargeSetupSchema ControlCharge(ICellGroupSetupSchema cellGroup, IShuntSetupSchema shunt)
        {
            ControlChargeSetupSchema result = new ControlChargeSetupSchema();

            // Besides the temperature sentinels, both SOC thresholds get -5, and the method
            // returns before any voltage or current is derived.
            if(_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Sentinels
                result.CellTempLo = -40;
                result.CellTempHi = -40;
                result.AmbientTempLo = -40;
                result.AmbientTempHi = -40;

                result.ShuntSocHi = -5;
                result.ShuntSocResume = -5;
                return result;
            }

            // The limited-power stage is always allowed here, and ControlRemote reads this flag to
            // decide whether to fill its charge limp and ramp fields.
            result.ControlMode = ControlChargeModes.Auto;
            result.StartTimerInterval = 60000;
            result.StopTimerInterval = 5000;
            result.AllowLimPowerStage = true;
            result.PauseWhenCriticalOff = false;
            result.IgnoreBypassRelief = false;
            result.RemoteAmpOffUseNonZero = false;
            result.RemoteAmpOffUseNormal = false;
            result.RemoteVoltUseDynamic = false;
            result.AllowBypassComplete = true;
            result.AllowBypassSession = true;
            result.BypassSessionLo = 50.0M;

            // The monitor type sets the bypass current window and which bypass trigger is used:
            // GenMon2W runs 0.2 to 0.4 A with limited power, the small integrated monitors 0.1 to
            // 0.3 A with cell-volt bypass, and all others, Custom included, 0.3 to 1.2 A.
            // ControlRemote later averages InitalBypassAmp into its limp current.
            switch (cellGroup.CellMonTypeID)
            {
                case CellMonTypes.GenMon2W:
                    result.FinalBypassAmp = 0.2M;
                    result.InitalBypassAmp = 0.4M;
                    result.AllowBypassCellVolt = false;
                    result.AllowBypassLimPower = true;
                    break;

                case CellMonTypes.Watchmon5:
                case CellMonTypes.Watchmon7:
                case CellMonTypes.Multimon8:
                case CellMonTypes.CellmateK9:
                case CellMonTypes.CellmateK9LTO:
                    result.FinalBypassAmp = 0.1M;
                    result.InitalBypassAmp = 0.3M;
                    result.AllowBypassCellVolt = true;
                    result.AllowBypassLimPower = false;
                    break;

                default:
                    result.FinalBypassAmp = 0.3M;           // Stops at >=300mA peak for BM14
                    result.InitalBypassAmp = 1.2M;          // Starts at >1200mA peak for BM14/GenMon2W 1200mA
                    result.AllowBypassCellVolt = false;
                    result.AllowBypassLimPower = true;
                    break;
            }

            // Custom and both LiFePo4 types key off the cell group's BypassVoltLevel, so the cell
            // group preset must be final first. Custom with BypassVoltLevel 3.50 and LoCellVolt
            // 2.50 gives high 3.55, resume 3.40, complete-resume 3.30 and limited power 2.60.
            // Unlisted types leave all four at initial values.
            switch (cellGroup.BattTypeID)
            {
                case BattTypes.Custom:
                    result.CellVoltHi = cellGroup.BypassVoltLevel + 0.05M;
                    result.CellVoltResume = cellGroup.BypassVoltLevel - 0.10M;
                    result.CompleteResumeCellVolt = cellGroup.BypassVoltLevel - 0.20M;
                    result.CellVoltLimPower = cellGroup.LoCellVolt + 0.1M;
                    break;
                case BattTypes.LiFePo4Typical:
                    result.CellVoltHi = cellGroup.BypassVoltLevel + 0.1M;               // Fast full at >= 3.65V
                    result.CellVoltResume = cellGroup.BypassVoltLevel - 0.01M;          // Resume charge drops to 3.59
                    result.CompleteResumeCellVolt = 3.30M;                              // SOC complete at 3.30; reset at 3.27V
                    result.CellVoltLimPower = 2.80M;                                    // Limited power until at 2.80V
                    break;
                case BattTypes.LiFePo4LongLife:
                    result.CellVoltHi = cellGroup.BypassVoltLevel + 0.1M;               // Fast full at >= 3.5V
                    result.CellVoltResume = cellGroup.BypassVoltLevel - 0.01M;          // Resume charge drops to 3.49
                    result.CompleteResumeCellVolt = 3.30M;                              // SOC complete at 3.30; reset at 3.27V
                    result.CellVoltLimPower = 2.80M;                                    // Limited power until at 2.80V
                    break;
                case BattTypes.LiIonPerformance:
                    result.CellVoltHi = 4.20M;                                          // Fast full at >= 0.5C to 4.20V
                    result.CellVoltResume = 4.10M;                                      // Resume charge drops to 4.10V below 0.2C
                    result.CompleteResumeCellVolt = 4.05M;                              // SOC complete at 4.05V; reset at 4.02V
                    result.CellVoltLimPower = 3.30M;                                    // Limited power until at 3.30V
                    break;
                case BattTypes.LiIonLongLife:
                    result.CellVoltHi = 4.15M;                                          // Fast full at >= 0.5C to 4.15V?
                    result.CellVoltResume = 4.07M;                                      // Resume charge drops to 4.07V below 0.2C?
                    result.CompleteResumeCellVolt = 4.05M;                              // SOC complete at 4.05V; reset at 4.02V
                    result.CellVoltLimPower = 3.40M;                                    // Limited power until at 3.40V
                    break;
                case BattTypes.LtoTypical:
                    result.CellVoltHi = 2.55M;                                          // Fast full at >= 0.5C to 2.55V?
                    result.CellVoltResume = 2.48M;                                      // Resume charge drops to 2.48V below 0.2C?
                    result.CompleteResumeCellVolt = 2.40M;                              // SOC complete at 2.40V; reset at 2.37V?
                    result.CellVoltLimPower = 1.75M;                                    // Limited power until at 1.75V?
                    break;
            }
            result.MonitorCellVoltHi = true;
            // The charge temperature window, cells 0 to 45 and ambient -5 to 55, sits inside the
            // critical window, so charging stops before a critical trip.
            result.CellTempLo = 0;
            result.CellTempHi = 45;
            result.AmbientTempLo = (-5);
            result.AmbientTempHi = 55;
            result.MonitorCellTempLo = true;
            result.MonitorCellTempHi = true;
            result.MonitorAmbientLo = false;
            result.MonitorAmbientHi = false;
            result.MonitorShuntVoltHi = shunt.ShuntTypeID != ShuntTypes.None;
            // For LiFePo4LongLife at 16 cells this gives 3.60 × 16 = 57.6 V high, 3.49 × 16 =
            // 55.84, rounded to 55.8 V for resume, and 2.80 × 16 = 44.8 V for limited power. Each
            // is then capped at 65535 / Scale16_volt.
            result.ShuntVoltHi = Math.Round(result.CellVoltHi * cellGroup.NomCellsInSeries, 1);
            result.ShuntVoltResume = Math.Round(result.CellVoltResume * cellGroup.NomCellsInSeries, 1);
            result.ShuntVoltLimPower = Math.Round(result.CellVoltLimPower * cellGroup.NomCellsInSeries, 1);

            var maxVolt = 65535 / shunt.Scale16_volt;
            if (result.ShuntVoltHi > maxVolt)
            {
                result.ShuntVoltHi = maxVolt;
            }
            if (result.ShuntVoltResume > maxVolt)
            {
                result.ShuntVoltResume = maxVolt;
            }
            if (result.ShuntVoltLimPower > maxVolt)
            {
                result.ShuntVoltLimPower = maxVolt;
            }
            // The SOC stop and resume points of 100 and 95 are preset with their monitor off, so
            // by default charging is voltage-led.
            result.ShuntSocHi = 100;
            result.ShuntSocResume = 95;
            result.MonitorShuntSocHi = false;
            // Bypass starts 0.02 V above the cell group's bypass level, for example 3.52 V for
            // LiFePo4LongLife.
            result.InitalBypassVolt = cellGroup.BypassVoltLevel + 0.02M;
            result.CompleteResumeShuntSoc = 99.0M;
            result.CompleteResumeMinInterval = 300;
            // ControlDischarge reads this record's ShuntVoltHi for its own supply decision, so the
            // charge preset must be built before the discharge preset. Above 60 V, supply
            // thresholds switch to the fixed 16.0 and 14.4 V pair.
            result.SupplyVoltHi = Math.Round(result.CellVoltHi * cellGroup.NomCellsInSeries, 1);
            result.SupplyVoltResume = Math.Round(result.CellVoltResume * cellGroup.NomCellsInSeries, 1);
            result.MonitorSupplyHi = false;
            if (result.SupplyVoltHi > 60)
            {
                // High voltage wide input range version
                result.SupplyVoltHi = 16.0M;
                result.SupplyVoltResume = 14.4M;
            }

            return result;
        }

        /// <summary>
        /// Provide default ControlDischarge setup for optimal performance
        /// </summary>
        /// <param name="cellGroup">cell group setup</param>
        /// <param name="shunt">shunt setup</param>
        /// <param name="charge">charge setup reference</param>
        /// <returns>ControlDischarge preset</returns>
        public ControlDischargeSetupSchema ControlDischarge(ICellGroupSetupSchema cellGroup, IShuntSetupSchema shunt, IControlChargeSetupSchema charge, CanbusModes canbusMode)
        {
            ControlDischargeSetupSchema result = new ControlDischargeSetupSchema();

            if(_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Sentinels
                result.CellTempLo = -40;
                result.CellTempHi = -40;
                result.AmbientTempLo = -40;
                result.AmbientTempHi = -40;
                return result;
            }

            // Discharge restarts after 30000 and stops after 20000, while PauseWhenCriticalOff is
            // set true further down, unlike the charge preset.
            result.ControlMode = ControlDischgModes.Auto;
            result.StartTimerInterval = 30000;
            result.StopTimerInterval = 20000; 
            // Different canbus modes interpret discharge LimP differently
            switch(canbusMode)
            {
                // Only IngeTeam enables the limited-power stage. The long case list and default
                // all turn it off, so an unlisted mode behaves like the listed ones.
                case CanbusModes.IngeTeam:
                    // Drives DischargeLimitationStatus with only SOC > 10/15/20/97% detection
                    result.AllowLimPowerStage = true;
                    break;
                case CanbusModes.SolaxPowerSK:
                case CanbusModes.BrusaNLG5:
                case CanbusModes.EnPowerCharger250k:
                case CanbusModes.SolaxPowerSK_Limited:
                case CanbusModes.BrusaNLG6:
                case CanbusModes.Lychee_SMA_LG_Solax:
                case CanbusModes.Eltek2000HE:
                case CanbusModes.NativeEnphase2000:
                case CanbusModes.Victron250k:
                case CanbusModes.ProjectRenverixTrainBrusa:
                case CanbusModes.VictronCCGX:
                case CanbusModes.RedbackSH5000:
                case CanbusModes.Native2:
                case CanbusModes.Goodwe:
                case CanbusModes.ImeonSma:
                case CanbusModes.SofarME3000SP:
                case CanbusModes.PylonTechSMA:
                case CanbusModes.SmaSunnyBoyStorage:
                case CanbusModes.SlaveMultiMon:
                case CanbusModes.VictronMasterSlave:
                case CanbusModes.ElconTCCharger500:
                case CanbusModes.SlaveAggregated:
                case CanbusModes.Sigineer:
                case CanbusModes.InverterSimulatorVictron:
                case CanbusModes.StuderXCom:
                case CanbusModes.AtessInverter:
                case CanbusModes.PylonHV:
                case CanbusModes.PELDARELMasterSupervisor:
                case CanbusModes.PELDARELDualMaster:
                case CanbusModes.QuadatorMasterSupervisor:
                case CanbusModes.SlaveQuadator:
                case CanbusModes.OrionBrusaNLG5:
                case CanbusModes.OrionElcon:
                case CanbusModes.BydEss:
                case CanbusModes.QuadatorBrusaNLG5:
                case CanbusModes.QuadatorRaceCar:
                case CanbusModes.Weco:
                case CanbusModes.Soltaro:
                case CanbusModes.MppSolarLiA:
                case CanbusModes.PylonHV250K:
                case CanbusModes.TbbPower:
                default:
                    result.AllowLimPowerStage = false;
                    break;
            }

            // Stays 0 for an unlisted battery type, and even when set it is kept only if the
            // limited-power stage is on.
            decimal lpV;
            lpV = default;

            switch (cellGroup.BattTypeID)
            {
                // Custom offsets from LoCellVolt, so 2.50 gives low 2.60, resume 2.70 and limited
                // power 2.65. Unlisted types leave the record's voltages at their initial values.
                case BattTypes.Custom:
                    result.CellVoltLo = cellGroup.LoCellVolt + 0.1M;
                    result.CellVoltResume = cellGroup.LoCellVolt + 0.2M;
                    lpV = cellGroup.LoCellVolt + 0.15M;
                    break;
                case BattTypes.LiFePo4Typical:
                    result.CellVoltLo = 3.15M;                                          // Full discharge at 3.15V
                    result.CellVoltResume = 3.25M;                                      // Resume discharge at 3.25V
                    lpV = 3.18M;                                                        // 5% from lo for LimP
                    break;
                case BattTypes.LiFePo4LongLife:
                    result.CellVoltLo = 3.15M;                                          // Full discharge at 3.15V
                    result.CellVoltResume = 3.25M;                                      // Resume discharge at 3.25V
                    lpV = 3.18M;                                                        // 5% from lo for LimP
                    break;
                case BattTypes.LiIonPerformance:
                    result.CellVoltLo = 3.40M;                                          // Full discharge at 3.4V
                    result.CellVoltResume = 3.55M;                                      // ?
                    lpV = 3.45M;                                                        // 5% from lo for LimP
                    break;
                case BattTypes.LiIonLongLife:
                    result.CellVoltLo = 3.40M;                                          // Full discharge at 3.4V
                    result.CellVoltResume = 3.55M;                                      // ?
                    lpV = 3.45M;                                                        // 5% from lo for LimP
                    break;
                case BattTypes.LtoTypical:
                    result.CellVoltLo = 1.75M;                                          // Full discharge at 1.75V
                    result.CellVoltResume = 1.85M;                                      // ?
                    lpV = 1.8M;                                                         // 5% from lo for LimP
                    break;
            }

            // The limited-power voltage is kept only when the stage is on, so for every mode but
            // IngeTeam CellVoltLimPower is 0 and ShuntVoltLimPower below becomes 0.0.
            result.CellVoltLimPower = result.AllowLimPowerStage ? lpV : 0.0M;
            result.MonitorCellVoltLo = true;
            result.PauseWhenCriticalOff = true;
            result.RemoteAmpOffUseNonZero = false;
            // The discharge temperature window, cells -5 to 50 and ambient -10 to 60, sits inside
            // the critical preset's window.
            result.CellTempLo = -5;
            result.CellTempHi = 50;
            result.AmbientTempLo = (-10);
            result.AmbientTempHi = 60;
            result.MonitorCellTempLo = true;
            result.MonitorCellTempHi = true;
            result.MonitorAmbientLo = false;
            result.MonitorAmbientHi = false;
            result.MonitorShuntVoltLo = shunt.ShuntTypeID != ShuntTypes.None;
            // For LiFePo4 at 16 cells this gives 3.15 × 16 = 50.4 V low and 3.25 × 16 = 52.0 V
            // resume; ControlRemote reads ShuntVoltLo as its normal discharge voltage.
            result.ShuntVoltLo = Math.Round(result.CellVoltLo * cellGroup.NomCellsInSeries, 1);
            result.ShuntVoltResume = Math.Round(result.CellVoltResume * cellGroup.NomCellsInSeries, 1);
            result.ShuntVoltLimPower = Math.Round(result.CellVoltLimPower * cellGroup.NomCellsInSeries, 1);
            var maxVolt = 65535 / shunt.Scale16_volt;
            if (result.ShuntVoltLo > maxVolt)
            {
                result.ShuntVoltLo = maxVolt;
            }
            if (result.ShuntVoltResume > maxVolt)
            {
                result.ShuntVoltResume = maxVolt;
            }
            // SOC cutoff and resume of 20 and 25 are preset with their monitor off, so by default
            // discharge is voltage-led.
            result.ShuntSocLo = 20;
            result.ShuntSocResume = 25;
            result.MonitorShuntSocLo = false;
            result.SupplyVoltLo = Math.Round(result.CellVoltLo * cellGroup.NomCellsInSeries, 1);
            result.SupplyVoltResume = Math.Round(result.CellVoltResume * cellGroup.NomCellsInSeries, 1);
            result.MonitorSupplyLo = false;
            // A supply low above 40 V or a charge shunt high above 60 V switches to the fixed 9.0
            // V pair. For example, 16 LiFePo4LongLife cells give 50.4 V, which is above 40, so the
            // pack values are replaced even though the charge high of 57.6 V is below 60.
            if (result.SupplyVoltLo > 40 || charge.ShuntVoltHi > 60)
            {
                // High voltage wide input range version
                result.SupplyVoltLo = 9.0M;
                result.SupplyVoltResume = 9.0M;
            }

            return result;
        }

        /// <summary>
        /// Provide preset ControlThermal setup for optimal performance
        /// </summary>
        /// <returns>ControlThermal preset</returns>
        public ControlThermalSetupSchema ControlThermal()
        {
            ControlThermalSetupSchema result = new ControlThermalSetupSchema();

            if(_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Sentinels
                result.HiCellTemp = -40;
                result.HiAmbientTemp = -40;
                result.HiCellTempCutout = -40;
                result.HiAmbientCutout = -40;

                result.LoCellTemp = -40;
                result.LoAmbientTemp = -40;
                result.LoCellTempCutout = -40;
                result.LoAmbientCutout = -40;
                return result;
            }

            // Ambient monitoring is armed only on models that HasAmbientSensor reports as having
            // one; the ambient thresholds are written either way.
            var AmbientPresent = HasAmbientSensor();

            result.ControlModeCool = ControlModes.Auto;
            result.StartTimerIntervalCool = 30000;      // No signicant difference
            result.StopTimerIntervalCool = 60000;
            // Cooling pairs HiCellTemp 42 with LoCellTempCutout 37 and HiAmbientTemp 47 with
            // LoAmbientCutout 42, each pair 5 degrees apart.
            result.HiCellTemp = 42;
            result.HiAmbientTemp = 47;
            result.LoCellTempCutout = 37;
            result.LoAmbientCutout = 42;
            result.MonitorHiCellTemp = true;
            result.MonitorHiAmbient = AmbientPresent;
            // MonitorInBypass is set only on the cooling side; heating has no matching flag here.
            result.MonitorInBypass = true;

            result.ControlModeHeat = ControlModes.Auto;
            result.StartTimerIntervalHeat = 45000;      // No significant difference
            result.StopTimerIntervalHeat = 60000;
            // Heating mirrors cooling: LoCellTemp 5 pairs with HiCellTempCutout 10 and
            // LoAmbientTemp 0 with HiAmbientCutout 5, again 5 degrees apart.
            result.LoCellTemp = 5;
            result.LoAmbientTemp = 0;
            result.HiCellTempCutout = 10;
            result.HiAmbientCutout = 5;
            result.MonitorLoCellTemp = true;
            result.MonitorLoAmbient = AmbientPresent;

            return result;
        }

        /// <summary>
        /// Provide preset configuration for canbus remote responder
        /// </summary>
        /// <param name="canbusMode">remote communications template</param>
        /// <param name="critical">supervisor critical mode</param>
        /// <param name="charge">supervisor charge mode</param>
        /// <param name="dischg">supervisor discharge mode</param>
        /// <returns>remote control preset</returns>
        public ControlRemoteSetupSchema ControlRemote(CanbusModes canbusMode, IControlCriticalSetupSchema critical, IControlChargeSetupSchema charge, IControlDischargeSetupSchema dischg, ICellGroupSetupSchema cellGroup)
        {
            ControlRemoteSetupSchema result = new ControlRemoteSetupSchema();

            // Multimon8 returns a bare record with no template, scales or limits.
            if(_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Nothing to setup
                return result;
            }

            // Picks the remote template. A group of inverter modes gets RampedPower, the two modes
            // listed next get DynamicVolt, and every other mode, None and unlisted ones included,
            // gets HighLimpPower. The template later decides whether ramp steps and VA channels
            // are filled.
            switch(canbusMode)
            {
                case CanbusModes.SolaxPowerSK:
                case CanbusModes.SmaSunnyIslandV31:
                case CanbusModes.SolaxPowerSK_Limited:
                case CanbusModes.Lychee_SMA_LG_Solax:
                case CanbusModes.RedbackSH5000:
                case CanbusModes.Goodwe:
                case CanbusModes.ImeonSma:
                case CanbusModes.SofarME3000SP:
                case CanbusModes.PylonTechSMA:
                case CanbusModes.SmaSunnyBoyStorage:
                case CanbusModes.VictronMasterSlave:
                case CanbusModes.IngeTeam:
                case CanbusModes.Sigineer:
                case CanbusModes.GoodweEH:
                case CanbusModes.StuderXCom:
                case CanbusModes.AtessInverter:
                case CanbusModes.PylonHV:
                case CanbusModes.BydEss:
                case CanbusModes.Weco:
                case CanbusModes.Soltaro:
                case CanbusModes.MppSolarLiA:
                case CanbusModes.PylonHV250K:
                case CanbusModes.TbbPower:
                    // Prefer 0.1V, 0.1A, but rated version of W is 0.01V
                    result.RemoteTemplate = RemoteTemplateOptions.RampedPower;
                    break;

                case CanbusModes.Victron250k:
                case CanbusModes.VictronCCGX:
                    result.RemoteTemplate = RemoteTemplateOptions.DynamicVolt;
                    break;

                default:
                    result.RemoteTemplate = RemoteTemplateOptions.HighLimpPower;
                    break;
            }

            // Reduce the canbus ampdp resolution to 1 decimal point (1 amp output) if supervisor mode requires
            switch (canbusMode)
            {
                case CanbusModes.None:
                case CanbusModes.ElconTCCharger:
                case CanbusModes.EnPowerCharger500k:
                case CanbusModes.SolaxPowerSK:
                case CanbusModes.SmaSunnyIslandV31:
                case CanbusModes.EnPowerCharger250k:
                case CanbusModes.SolaxPowerSK_Limited:
                case CanbusModes.Lychee_SMA_LG_Solax:
                case CanbusModes.Victron250k:
                case CanbusModes.VictronCCGX:
                case CanbusModes.RedbackSH5000:
                case CanbusModes.Native2:
                case CanbusModes.Goodwe:
                case CanbusModes.ImeonSma:
                case CanbusModes.SofarME3000SP:
                case CanbusModes.SlaveMultiMon:
                case CanbusModes.VictronMasterSlave:
                case CanbusModes.ElconTCCharger500:
                case CanbusModes.SlaveAggregated:
                case CanbusModes.StuderXCom:
                case CanbusModes.AtessInverter:
                case CanbusModes.PylonHV:
                case CanbusModes.QuadatorMasterSupervisor:
                case CanbusModes.SlaveQuadator:
                case CanbusModes.OrionElcon:
                case CanbusModes.BydEss:
                case CanbusModes.Weco:
                case CanbusModes.Soltaro:
                case CanbusModes.MppSolarLiA:
                case CanbusModes.PylonHV250K:
                case CanbusModes.TbbPower:
                    result.Charge_Scale16_volt = 10;
                    result.Charge_Scale16_amp = 10;
                    result.Charge_Scale16_va = 10;
                    result.Discharge_Scale16_volt = 10;
                    result.Discharge_Scale16_amp = 10;
                    result.Discharge_Scale16_va = 10;
                    break;
                case CanbusModes.IngeTeam:
                    result.Charge_Scale16_volt = 10;
                    result.Charge_Scale16_amp = 1;
                    result.Charge_Scale16_va = 1;
                    result.Discharge_Scale16_volt = 10;
                    result.Discharge_Scale16_amp = 1;
                    result.Discharge_Scale16_va = 1;
                    break;
                case CanbusModes.BrusaNLG5:
                case CanbusModes.BrusaNLG6:
                case CanbusModes.ProjectRenverixTrainBrusa:
                case CanbusModes.PELDARELMasterSupervisor:
                case CanbusModes.PELDARELDualMaster:
                case CanbusModes.OrionBrusaNLG5:
                case CanbusModes.QuadatorBrusaNLG5:
                    result.Charge_Scale16_volt = 10;
                    result.Charge_Scale16_amp = 10;
                    result.Charge_Scale16_va = 10;       // 10.0kW scale
                    result.Discharge_Scale16_volt = 10;
                    result.Discharge_Scale16_amp = 10;
                    result.Discharge_Scale16_va = 1;
                    break;
                case CanbusModes.Eltek2000HE:
                    result.Charge_Scale16_volt = 100;
                    result.Charge_Scale16_amp = 10;
                    result.Charge_Scale16_va = 1;
                    result.Discharge_Scale16_volt = 100;
                    result.Discharge_Scale16_amp = 10;
                    result.Discharge_Scale16_va = 1;
                    break;
                case CanbusModes.Native:
                case CanbusModes.PylonTechSMA:
                case CanbusModes.SmaSunnyBoyStorage:
                case CanbusModes.QuadatorRaceCar:
                    // Weirdness detection, requires 100.0V, 100.0A
                    result.Charge_Scale16_volt = 100;
                    result.Charge_Scale16_amp = 100;
                    result.Charge_Scale16_va = 1;
                    result.Discharge_Scale16_volt = 100;
                    result.Discharge_Scale16_amp = 100;
                    result.Discharge_Scale16_va = 1;
                    break;
                default:
                    result.Charge_Scale16_volt = 10;
                    result.Charge_Scale16_amp = 10;
                    result.Charge_Scale16_va = 1;
                    result.Discharge_Scale16_volt = 10;
                    result.Discharge_Scale16_amp = 10;
                    result.Discharge_Scale16_va = 1;
                    break;
            }

            // Charge Limits
            decimal val = (Math.Round(cellGroup.BypassVoltLevel * cellGroup.NomCellsInSeries, 1) + 0.3M) * result.Charge_Scale16_volt;
            if (val > 65535)
            {
                val = 65535;
            }
            // Normal charge current is 80% of the critical peak, rounded to 0.1 A and then scaled,
            // so a 4.0 A peak gives 3.2 × 10 = 32.
            var lim_shunt_chg = Math.Round(critical.ShuntPeakCharge * 0.8M, 1) * result.Charge_Scale16_amp;
            if (lim_shunt_chg > 65535)
            {
                lim_shunt_chg = 65535;
            }

            // The ushort casts truncate toward zero, and the 65535 caps above keep both values in
            // range.
            result.Charge_NormVolt = (ushort)val;
            result.Charge_NormAmp = (ushort)lim_shunt_chg;
            // Only the dynamic templates report a normal charge VA; RampedPower and HighLimpPower
            // send 0.
            switch (result.RemoteTemplate)
            {
                case RemoteTemplateOptions.DynamicVolt:
                case RemoteTemplateOptions.DynamicRamped:
                    result.Charge_NormVA = 3;           // 10.0 kW, dynamic value channel
                    break;
                default:
                    result.Charge_NormVA = 0;           // No report of VA
                    break;
            }

            // ControlCharge presets this flag true for every model but Multimon8, so the staged
            // branch is the usual path.
            if (charge.AllowLimPowerStage)
            {
                switch (result.RemoteTemplate)
                {
                    case RemoteTemplateOptions.DynamicVolt:
                    case RemoteTemplateOptions.DynamicRamped:
                        result.Charge_LimpVA = 1;       // 10.0 kW, dynamic value channel
                        break;
                    default:
                        result.Charge_LimpVA = 0;       // No report of VA
                        break;
                }

                // The limited-power stage reuses the normal charge voltage and limits only
                // current.
                result.Charge_LimpVolt = (ushort) val;

                if(result.RemoteTemplate == RemoteTemplateOptions.RampedPower || result.RemoteTemplate == RemoteTemplateOptions.DynamicRamped)
                {
                    // Charge ramps down in steps as SOC rises past 85, 90, 95 and 97.
                    result.Charge_LimpSoc = 97.0M;
                    result.Charge_Ramp1Soc = 95.0M;
                    result.Charge_Ramp2Soc = 90.0M;
                    result.Charge_Ramp3Soc = 85.0M;

                    // With IngeTeam's amp scale of 1 these are plain amps, and the normal charge
                    // current computed above is replaced as well.
                    if(canbusMode == CanbusModes.IngeTeam)
                    {
                        // Defines actual current to lead battery
                        result.Charge_NormAmp = 66;                 // 66A x 1
                        result.Charge_LimpAmp = 1;                  //  1A x 1
                        result.Charge_Ramp1Amp = 4;                 //  4A x 1
                        result.Charge_Ramp2Amp = 10;                // 10A x 1
                        result.Charge_Ramp3Amp = 25;                // 25A x 1
                    } else
                    {
                        // The limp current is the mean of the cell group's bypass amp limit and
                        // the charge preset's initial bypass current, raised to at least 0.6 A;
                        // for example 0.6 and 0.3 average 0.45, which becomes 0.6.
                        var chg_LimpAmp = (cellGroup.BypassAmpLimit + charge.InitalBypassAmp) * 0.5M;
                        if (chg_LimpAmp < 0.6M)
                        {
                            chg_LimpAmp = 0.6M;
                        } else if (chg_LimpAmp > 2.0M)
                        {
                            chg_LimpAmp = 1.5M;
                        }
                        // Steps are limp × 1, 4, 10 and 25 in scaled units, and the checks below
                        // make them non-increasing from the normal current. At scale 10 with
                        // normal 32: limp 6, ramp1 24, ramp2 60 lowered to 32, ramp3 150 lowered
                        // to 32.
                        result.Charge_LimpAmp = (ushort) (chg_LimpAmp * result.Charge_Scale16_amp);                 // 60-200mA x W
                        result.Charge_Ramp1Amp = (ushort) (chg_LimpAmp * 4.0M * result.Charge_Scale16_amp);          // 240-800mA x W
                        result.Charge_Ramp2Amp = (ushort) (chg_LimpAmp * 10.0M * result.Charge_Scale16_amp);         // 600mA-2A x W
                        result.Charge_Ramp3Amp = (ushort) (chg_LimpAmp * 25.0M * result.Charge_Scale16_amp);         // 1.5-5A x W

                        //Verify ramp steps are less than max current (infant battery high voltage)
                        if (result.Charge_Ramp3Amp > result.Charge_NormAmp)
                        {
                            result.Charge_Ramp3Amp = result.Charge_NormAmp;
                        }
                        if (result.Charge_Ramp2Amp > result.Charge_Ramp3Amp)
                        {
                            result.Charge_Ramp2Amp = result.Charge_Ramp3Amp;
                        }
                        if (result.Charge_Ramp1Amp > result.Charge_Ramp2Amp)
                        {
                            result.Charge_Ramp1Amp = result.Charge_Ramp2Amp;
                        }
                    }
                }
                else
                {
                    // Defines current to lead battery
                    result.Charge_LimpAmp = (ushort) (8 * 0.1M * result.Charge_Scale16_amp);         // 800mA x W
                }
            }
            else
            {
                // Without a limited-power stage, all limp and ramp voltage, current and SOC fields
                // are zeroed, so no staged charge limits are sent.
                result.Charge_LimpVolt = 0;
                result.Charge_LimpAmp = 0;
                result.Charge_LimpSoc = 0M;
                result.Charge_Ramp1Soc = 0M;
                result.Charge_Ramp2Soc = 0M;
                result.Charge_Ramp3Soc = 0M;
                result.Charge_Ramp1Amp = 0;
                result.Charge_Ramp2Amp = 0;
                result.Charge_Ramp3Amp = 0;
            }

            // Discharge Limits
            val = Math.Round(dischg.ShuntVoltLo, 1) * result.Discharge_Scale16_volt;
            if (val > 65535)
            {
                val = 65535;
            }
            // Normal discharge current is 80% of the critical discharge peak, so an 8.0 A peak
            // gives 6.4 × 10 = 64.
            var lim_shunt_dis = Math.Round(critical.ShuntPeakDischg * 0.8M, 1) * result.Discharge_Scale16_amp;
            if (lim_shunt_dis > 65535)
            {
                lim_shunt_dis = 65535;
            }

            result.Discharge_NormVolt = (ushort)val;
            result.Discharge_NormAmp = (ushort)lim_shunt_dis;
            result.Discharge_LimpVA = 0;
            switch (result.RemoteTemplate)
            {
                case RemoteTemplateOptions.DynamicVolt:
                case RemoteTemplateOptions.DynamicRamped:
                    // For dynamic templates the normal discharge VA carries the minimum pack
                    // voltage from Dynamic_Charge_MinPackV, scaled by Discharge_Scale16_va.
                    result.Discharge_NormVA = (ushort)Dynamic_Charge_MinPackV(cellGroup, result.Discharge_Scale16_va);
                    break;
                default:
                    result.Discharge_NormVA = 0;
                    break;
            }

            // ControlDischarge presets this flag true only for IngeTeam.
            if (dischg.AllowLimPowerStage)
            {
                // As for charge, the limited stage keeps the normal voltage and limits only
                // current.
                result.Discharge_LimpVolt = (ushort)val;

                if (result.RemoteTemplate == RemoteTemplateOptions.RampedPower || result.RemoteTemplate == RemoteTemplateOptions.DynamicRamped)
                {
                    // Discharge ramps down as SOC falls below 20, 15, 10 and 5.
                    result.Discharge_Ramp3Soc = 20.0M;
                    result.Discharge_Ramp2Soc = 15.0M;
                    result.Discharge_Ramp1Soc = 10.0M;
                    result.Discharge_LimpSoc = 5.0M;

                    if (canbusMode == CanbusModes.IngeTeam)
                    {
                        // Defines actual current to lead battery
                        result.Discharge_NormAmp = 66;                                  // 66A x 1
                        result.Discharge_Ramp3Amp = 25;                                 //  25A x 1
                        result.Discharge_Ramp2Amp = 10;                                 //  10A x 1
                        result.Discharge_Ramp1Amp = 2;                                  //   2A x 1
                        result.Discharge_LimpAmp = 1;                                   //   1A x 1
                    } else
                    {
                        // Ramp currents are fractions of the already scaled normal current,
                        // truncated: 64 gives 25, 12, 3 and 0 for 40%, 20%, 5% and 1%.
                        result.Discharge_Ramp3Amp = (ushort) (lim_shunt_dis * 0.4M);      // 40% current
                        result.Discharge_Ramp2Amp = (ushort) (lim_shunt_dis * 0.2M);      // 20% current
                        result.Discharge_Ramp1Amp = (ushort) (lim_shunt_dis * 0.05M);     // 5% current
                        result.Discharge_LimpAmp = (ushort) (lim_shunt_dis * 0.01M);      // 1% current
                    }

                }
                else
                {
                    // Defines current to lead battery
                    result.Discharge_LimpAmp = (ushort) (lim_shunt_dis * 0.01M * result.Discharge_Scale16_amp);      // 1% current x W
                }
            }
            else
            {
                // Without a limited-power stage, every discharge limp and ramp field is zeroed.
                result.Discharge_Ramp3Amp = 0;
                result.Discharge_Ramp2Amp = 0;
                result.Discharge_Ramp1Amp = 0;
                result.Discharge_Ramp3Soc = 0M;
                result.Discharge_Ramp2Soc = 0M;
                result.Discharge_Ramp1Soc = 0M;
                result.Discharge_LimpSoc = 0M;
                result.Discharge_LimpAmp = 0;
                result.Discharge_LimpVolt = 0;
            }

            // Apply dynamic limit current overwrites, per canbus output mode
            switch (canbusMode)
            {
                // The first two charger modes cap charge current at 33000 divided by the scaled
                // charge voltage, using integer division, and then at 250. A voltage of 563 gives
                // 58, so a normal current of 32 is kept. Charge_NormVolt is at least 3 here for a
                // non-negative bypass voltage, because of the 0.3 V margin.
                case CanbusModes.EnPowerCharger500k:
                case CanbusModes.EnPowerCharger250k:
                    // 24-33V version, CHARGE only, 33V, 250A
                    ushort limP = (ushort)(33000 / result.Charge_NormVolt);
                    if (result.Charge_NormAmp > limP)
                    {
                        result.Charge_NormAmp = limP;
                    }
                    if (result.Charge_NormAmp > 250)
                    {
                        result.Charge_NormAmp = 250;
                    }
                    break;
                case CanbusModes.BrusaNLG5:
                case CanbusModes.OrionBrusaNLG5:
                case CanbusModes.QuadatorBrusaNLG5:
                    // 48V model, 3.3kW, 125A max
                    result.Charge_NormVA = 160;
                    result.Charge_LimpVA = 20;
                    // Fix limP charge amp to 330W
                    limP = (ushort)(33000 / result.Charge_NormVolt);
                    if (result.Charge_NormAmp > limP)
                    {
                        result.Charge_NormAmp = limP;
                    }
                    if (result.Charge_NormAmp > 125)
                    {
                        result.Charge_NormAmp = 125;
                    }
                    break;
                case CanbusModes.BrusaNLG6:
                case CanbusModes.ProjectRenverixTrainBrusa:
                case CanbusModes.PELDARELMasterSupervisor:
                case CanbusModes.PELDARELDualMaster:
                    // 48V model, 6.6kW, 600A max
                    result.Charge_NormVA = 320;
                    result.Charge_LimpVA = 20;
                    // Fix limP charge amp to 2.2kW
                    limP = (ushort)(220000 / result.Charge_NormVolt);
                    if (result.Charge_NormAmp > limP)
                    {
                        result.Charge_NormAmp = limP;
                    }
                    if (result.Charge_NormAmp > 600)
                    {
                        result.Charge_NormAmp = 600;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Provide default data for negotiating minimum inverter voltage given target nominal voltage and minimum target current
        /// </summary>
        /// <param name="cellGroup">cell group context</param>
        /// <param name="Discharge_Scale16_amp">output scale</param>
        /// <returns>minimum battery voltage</returns>
        private ushort Dynamic_Charge_MinPackV(ICellGroupSetupSchema cellGroup, ushort Discharge_Scale16_amp)
        {
            // Looks up a per-cell floor by exact nominal cell voltage: 2.3 gives 2.1, 3.2 gives
            // 3.32 and 3.7 gives 3.4. Any other nominal, including custom values, leaves 0 and the
            // method returns 0. Decimal switch matching compares values, so 3.20 also matches 3.2.
            decimal cVolt;
            cVolt = default;

            switch (cellGroup.NomCellVolt)
            {
                case 2.3M:
                    cVolt = 2.1M;                           // 2.1V minimum LTO BMS protection
                    break;
                case 3.2M:
                    cVolt = 3.32M;                          // 3.32V minimum LiFePO4 BMS protection
                    break;
                case 3.7M:
                    cVolt = 3.4M;                           // 3.4V minimum LiIon BMS protection
                    break;
            }

            // The floor times the series count times the scale, rounded to whole units and capped,
            // so 3.32 × 16 × 1 = 53.12 becomes 53. The parameter named Discharge_Scale16_amp
            // receives Discharge_Scale16_va from ControlRemote.
            var val = Math.Round(cVolt * cellGroup.NomCellsInSeries * Discharge_Scale16_amp, 0);
            if (val > 65535)
            {
                val = 65535;
            }
            return (ushort)val;
        }

        /// <summary>
        /// Provide default minimal soc limiter setup
        /// </summary>
        /// <returns>soc limiter preset</returns>
        public ControlSocLimitSetupSchema ControlSocLimit()
        {
            ControlSocLimitSetupSchema result = new ControlSocLimitSetupSchema();

            if (_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Nothing to setup
                return result;
            }

            // Three bands are preset but disabled: SOC 80 to 102, 30 to 80 and -2 to 30, each
            // cutout 0.5 outside its band, so neighbouring bands meet at 80 and 30. The fourth
            // band is zeroed and based on the shunt.
            result.MonitorSoc1 = false;
            result.BasedOn1 = SocLimitBasedOnModes.CriticalOk;
            result.ShuntSocLo1 = 80M;
            result.ShuntSocLoCutout1 = 79.5M;
            result.ShuntSocHi1 = 102M;
            result.ShuntSocHiCutout1 = 102.5M;

            result.MonitorSoc2 = false;
            result.BasedOn2 = SocLimitBasedOnModes.CriticalOk;
            result.ShuntSocLo2 = 30M;
            result.ShuntSocLoCutout2 = 29.5M;
            result.ShuntSocHi2 = 80M;
            result.ShuntSocHiCutout2 = 80.5M;

            result.MonitorSoc3 = false;
            result.BasedOn3 = SocLimitBasedOnModes.CriticalOk;
            result.ShuntSocLo3 = -2M;
            result.ShuntSocLoCutout3 = -2.5M;
            result.ShuntSocHi3 = 30M;
            result.ShuntSocHiCutout3 = 30.5M;

            result.MonitorSoc4 = false;
            result.BasedOn4 = SocLimitBasedOnModes.Shunt;
            result.ShuntSocLo4 = 0M;
            result.ShuntSocHi4 = 0M;
            result.ShuntSocLoCutout4 = 0M;
            result.ShuntSocHiCutout4 = 0M;

            return result;
        }

        /// <summary>
        /// Provide default weekly control, with scheduler disabled
        /// </summary>
        /// <returns>scheduler preset</returns>
        public ControlSchedulerSetupSchema ControlScheduler()
        {
            ControlSchedulerSetupSchema result = new ControlSchedulerSetupSchema();
            if (_stats.SupervisorFwModel == SupervisorModels.Multimon8)
            {
                // Nothing to setup
                return result;
            }
            // The scheduler is switched off, and all 168 buffer entries are filled with the same
            // byte, overwriting whatever the new schema held; buffer must have at least 168
            // entries.
            result.MasterEnable = false;

            // Reset entire block
            for (int i = 0; i < 168; i++)
            {
                result.buffer[i] = 0x55;
            }

            return result;
        }

        /// <summary>
        /// Common routine, maps Scale16 to decimal points
        /// </summary>
        /// <param name="scale16">scale value, formatted as decimal</param>
        /// <returns>decimal places supported</returns>
        internal int DecimalPt(decimal scale16)
        {
            // Explicit decimal-to-ushort conversion truncates the fraction, so 10.7 maps like 10,
            // and a value outside 0 to 65535 throws OverflowException.
            return DecimalPt((ushort)scale16);
        }

        /// <summary>
        /// Common routine, maps Scale16 to decimal points
        /// </summary>
        /// <param name="scale16">scale value, formatted as ushort</param>
        /// <returns>decimal places supported</returns>
        internal int DecimalPt(ushort scale16)
        {
            // Only scales 10, 100 and 1000 are recognised, giving 1, 2 and 3 places; any other
            // scale, including 1 and 0, gives 0 decimals, so callers round to whole units.
            var maxdec = 0;
            switch (scale16)
            {
                case 100:
                    maxdec = 2;
                    break;
                case 10:
                    maxdec = 1;
                    break;
                case 1000:
                    maxdec = 3;
                    break;
            }
            return maxdec;
        }
    }
}
