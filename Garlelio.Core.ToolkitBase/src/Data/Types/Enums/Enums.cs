/*
 * Declares enumerations, mostly byte-sized, for single-bit masks, battery and cell monitor kinds,
 * bypass modes, calibration and bypass test outcomes, cloud polling modes, cloud data fields, CAN
 * bus profiles and CAN link states. Where a member has XmlEnum, XmlSerializer writes and reads
 * that text in place of the member name, and Description attributes hold display labels. Several
 * enums mix implicit and explicit values, so an unnumbered member takes the previous value plus
 * one, and adding or reordering such members changes stored numbers.
 */
using System.Text.Json.Serialization;
using System.Xml.Serialization;



namespace Garlelio.Core.ToolkitBase.Data.Types.Enums
{
    /// <summary>
    /// Each member is one bit, 1 &lt;&lt; n for the named position n, so Three is 0x08. With no
    /// [Flags] attribute, an or-ed mask such as Zero | Two (0x05) has no name and prints as 5.
    /// </summary>
    public enum BitPosition : byte
    {
        Zero = 0x01,
        One = 0x02,
        Two = 0x04,
        Three = 0x08,
        Four = 0x10,
        Five = 0x20,
        Six = 0x40,
        Seven = 0x80
    }

    #region system setup related

    /// <summary>
    /// Implicit and explicit values are mixed: LiFePo4Typical follows Custom as 1, LiIonPerformance
    /// is pinned to 2, LiIonLongLife follows it as 3, LiFePo4LongLife is 4 and LtoTypical 5.
    /// Enum.GetValues lists them by value, so LiFePo4LongLife comes after both Li-Ion entries.
    /// </summary>
    public enum BattTypes : byte
    {
        Custom = 0,
        [System.ComponentModel.Description("Li-FePO4 Typical")]
        LiFePo4Typical,
        [System.ComponentModel.Description("Li-FePO4 Longlife")]
        LiFePo4LongLife = 4,
        [System.ComponentModel.Description("Li-Ion Performance")]
        LiIonPerformance = 2,
        [System.ComponentModel.Description("Li-Ion LongLife")]
        LiIonLongLife,
        /// <summary>
        /// XmlSerializer writes this member as "Lto-A" and expects that text when reading, not
        /// "LtoTypical".
        /// </summary>
        [XmlEnum("Lto-A")]
        [System.ComponentModel.Description("LTO Typical")]
        LtoTypical = 5,
    }

    /// <summary>
    /// Values run 0 to 19 with 9 unassigned, because Watchmon5 takes 8 implicitly and Watchmon7 is
    /// pinned to 10.
    /// </summary>
    public enum CellMonTypes : byte
    {
        Custom = 0,
        [System.ComponentModel.Description("GenMon-2W")]
        GenMon2W,
        [System.ComponentModel.Description("GenMon-8W")]
        GenMon8W,
        LongMon,
        [System.ComponentModel.Description("BlockMon-M8")]
        BlockMonM8,
        [System.ComponentModel.Description("BlockMon-M14")]
        BlockMonM14,
        /// <summary>
        /// Each optN text matches the member's own number, from LeafMon at 6 to CellmateK9LTO at
        /// 13, so XML holds these as opt6 to opt13, while the members above without XmlEnum are
        /// written by name.
        /// </summary>
        [XmlEnum("opt6")]
        [System.ComponentModel.Description("LeafMon-8W")]
        LeafMon,
        [XmlEnum("opt7")]
        ManyMon,
        [XmlEnum("opt8")]
        [System.ComponentModel.Description("WatchmonPlus WM5 15-10s")]
        Watchmon5,
        [XmlEnum("opt10")]
        [System.ComponentModel.Description("WatchmonPlus WM7 10-6s")]
        Watchmon7 = 10,
        [XmlEnum("opt11")]
        [System.ComponentModel.Description("Multimon MM8 15-10s")]
        Multimon8,
        [XmlEnum("opt12")]
        [System.ComponentModel.Description("Cellmate K9 16-3s")]
        CellmateK9,
        [XmlEnum("opt13")]
        [System.ComponentModel.Description("Cellmate K9-LTO 16-3s")]
        CellmateK9LTO,
        /// <summary>
        /// From here values are pinned explicitly, so they keep their numbers if members above are
        /// reordered.
        /// </summary>
        BM2P_J3_07 = 14,
        BM2PP_J4_06 = 15,
        // Names the app's setup pages (BrilaRo view models) use that have no counterpart above.
        NoType = 16,
        None_Cellmon = 17,
        Cellmon8S = 18,
        VE_CellMon = 19
    }

    public enum BypassExtraModes : byte
    {
        None = 0,
        [XmlEnum("IdleShunt")]
        [System.ComponentModel.Description("Reserved 1")]
        IdleShunt = 0x01,
        [XmlEnum("CmuSameCellV")]
        [System.ComponentModel.Description("Reserved 2")]
        CmuSameCellV = 0x02,
        [XmlEnum("AutoLevel")]
        [System.ComponentModel.Description("Auto Level")]
        AutoLevel = 0x03,
        /// <summary>
        /// Written to XML as "mode4"; on the other attributed modes the XmlEnum text equals the
        /// member name.
        /// </summary>
        [XmlEnum("mode4")]
        [System.ComponentModel.Description("R4 TimedLatch")]
        TargetLatchedTime = 0x04,
    }

    #endregion system setup related

    #region command spool related


    /// <summary>
    /// A byte outside 0x00 to 0x09 and 0xFF, such as 0x0A, still casts to this enum without error
    /// but matches no member, so Enum.IsDefined returns false and ToString prints the number.
    /// </summary>
    public enum CalibrateOutcomes : byte
    {
        NotTested = 0x00,
        Preparing = 0x01,
        Adjusting = 0x02,
        PassOk = 0x03,
        Failed = 0x04,

        Verifying = 0x05,
        UnstableVolt = 0x06,
        CalOffsetTooHigh = 0x07,
        CalOffsetTooLow = 0x08,
        TaskTooLong = 0x09,

        Unknown = 0xFF,
    }

    /// <summary>
    /// Shares the names for 0x00, 0x01, 0x03, 0x04 and 0xFF with CalibrateOutcomes, but 0x02 is
    /// Testing here and Adjusting there, so a cast between the two keeps the number and changes the
    /// name.
    /// </summary>
    public enum BypassTestOutcomes : byte
    {
        NotTested = 0x00,
        Preparing = 0x01,
        Testing = 0x02,
        PassOk = 0x03,
        Failed = 0x04,
        Unknown = 0xFF,
    }

    #endregion command spool related


    #region cloud data publishing

    /// <summary>
    /// No member is 0, so default(ClientPollerModes) has no name.
    /// </summary>
    public enum ClientPollerModes : byte
    {
        /// <summary>
        /// Devices in the region should send telemetry status to MQTT Server
        /// </summary>
        Acquire = 0x01,
        /// <summary>
        /// Devices in the region should send setup knobs to MQTT Server
        /// </summary>
        SetupRelated = 0x02,
        /// <summary>
        /// Devices in the region should send cellmon info to MQTT Server
        /// </summary>
        CellmonInfo = 0x03,
        /// <summary>
        /// Devices should send long COV report to MQTT Server (Cosmos)
        /// </summary>
        Verbose = 0x04,
    }

    /// <summary>
    /// No underlying type is given, so this enum is int-backed, unlike its byte neighbours. Values
    /// are positional: None is 0, ShuntSoC 22 and UserDefined 39, and inserting a member moves
    /// every later number.
    /// </summary>
    public enum CloudFieldOptions
    {
        None,
        CellVoltMin,
        CellVoltMax,
        CellVoltAvg,
        CellCelcuisMin,
        CellCelcuisMax,
        CellCelcuisAvg,
        BypassAmpMin,
        BypassAmpMax,
        BypassSessionMin,
        BypassSessionMax,
        BypassNum,
        BypassNumAtFinal,
        BypassNumAtInitial,
        BypassCelcuisMin,
        BypassCelcuisMax,
        SupervisorVolt,
        SupervisorCelcuis,
        ShuntVolt,
        ShuntAmp,
        ShuntPower,
        ShuntCelcuis,
        ShuntSoC,
        EstDurationToEmpty,
        EstDurationToFull,
        NomCapacityToEmpty,
        NomCapacityToFull,
        RecentConsumptionCharge,
        RecentConsumptionDischg,
        DailySessionCumulCharge,
        DailySessionCumulDischg,
        ChargeActualVolt,
        ChargeActualAmp,
        ChargeTargetVolt,
        ChargeTargetAmp,
        DischargeActualVolt,
        DischargeActualAmp,
        DischargeTargetVolt,
        DischargeTargetAmp,
        UserDefined
    }

    #endregion cloud data publishing


    #region canbus related

    /// <summary>
    /// Apart from the pinned 12 and 13, values through TbbPower are implicit and match the numbers
    /// in the Reserved N labels, for example Reserved 47 on TbbPower at 47. The block from Normal
    /// onward is pinned from 48 to 88, all within a byte.
    /// </summary>
    public enum CanbusModes : byte
    {
        None = 0,
        [System.ComponentModel.Description("Native 1.0")]
        Native = 1,

        [System.ComponentModel.Description("Elcon/TC 250k charger")]
        ElconTCCharger,
        /// <summary>
        /// Written as "EnPowerCharger", without the 500k of the member name, while
        /// EnPowerCharger250k below has no XmlEnum and is written by its full name.
        /// </summary>
        [XmlEnum("EnPowerCharger")]
        [System.ComponentModel.Description("En-Power 500k charger")]
        EnPowerCharger500k,

        [System.ComponentModel.Description("Solax SK - control")]
        SolaxPowerSK,
        [System.ComponentModel.Description("Sma Sunny Island v3.1")]
        SmaSunnyIslandV31,
        [XmlEnum("BrusaNLGxx")]
        [System.ComponentModel.Description("Brusa NLG5 charger")]
        BrusaNLG5,
        [System.ComponentModel.Description("En-Power 250k charger")]
        EnPowerCharger250k,
        [System.ComponentModel.Description("Solax SK - limited")]
        SolaxPowerSK_Limited,
        [System.ComponentModel.Description("Brusa NLG6 charger")]
        BrusaNLG6,
        [XmlEnum("SmaLG")]
        [System.ComponentModel.Description("Project Lychee")]
        Lychee_SMA_LG_Solax,
        [System.ComponentModel.Description("Eltek FlatPack2 HE2000/48")]
        Eltek2000HE,
        NativeEnphase2000 = 12,
        [System.ComponentModel.Description("Reserved 13")]
        [XmlEnum("P13Victron250k")]
        Victron250k = 13,
        [XmlEnum("Project14")]
        [System.ComponentModel.Description("Reserved 14")]
        ProjectRenverixTrainBrusa,
        [System.ComponentModel.Description("Victron GX Gateway")]
        [XmlEnum("VictronCC")]
        VictronCCGX,
        [System.ComponentModel.Description("Redback Hybrid SH5000")]
        [XmlEnum("Redback")]
        RedbackSH5000,

        /// <summary>
        /// From here the XmlEnum text ProfileN carries the member's own number, Native2 being 17,
        /// for each Profile entry through 42.
        /// </summary>
        [System.ComponentModel.Description("Native 2.0")]
        [XmlEnum("Profile17")]
        Native2,
        [System.ComponentModel.Description("GoodWe SBP/ES Series")]
        [XmlEnum("Profile18")]
        Goodwe,
        [System.ComponentModel.Description("Imeon Inverter")]
        [XmlEnum("Profile19")]
        ImeonSma,

        [System.ComponentModel.Description("Sofar ME3000SP")]
        [XmlEnum("Profile20")]
        SofarME3000SP,
        [System.ComponentModel.Description("PylonTech LV")]
        [XmlEnum("Profile21")]
        PylonTechSMA,
        [System.ComponentModel.Description("SMA SunnyBoyStorage HV")]
        [XmlEnum("Profile22")]
        SmaSunnyBoyStorage,
        [System.ComponentModel.Description("P23 All-Cells Satellite")]
        [XmlEnum("Profile23")]
        SlaveMultiMon,
        [System.ComponentModel.Description("Project Coconut")]
        [XmlEnum("Profile24")]
        VictronMasterSlave,
        [System.ComponentModel.Description("Elcon/TC 500k charger")]
        [XmlEnum("Profile25")]
        ElconTCCharger500,
        [System.ComponentModel.Description("P26 Aggregated Satellite")]
        [XmlEnum("Profile26")]
        SlaveAggregated,
        [System.ComponentModel.Description("INGECON Storage")]
        [XmlEnum("Profile27")]
        IngeTeam,
        [System.ComponentModel.Description("Reserved 28")]
        [XmlEnum("Profile28")]
        Sigineer,
        [System.ComponentModel.Description("Reserved 29")]
        [XmlEnum("Profile29")]
        GoodweEH,
        [System.ComponentModel.Description("Reserved 30")]
        [XmlEnum("Profile30")]
        InverterSimulatorVictron,
        [System.ComponentModel.Description("Reserved 31")]
        [XmlEnum("Profile31")]
        StuderXCom,
        [System.ComponentModel.Description("Reserved 32")]
        [XmlEnum("AtessR32")]
        AtessInverter,
        [System.ComponentModel.Description("Reserved 33")]
        [XmlEnum("Profile33")]
        PylonHV,
        [System.ComponentModel.Description("Reserved 34")]
        [XmlEnum("Profile34")]
        PELDARELMasterSupervisor,
        [System.ComponentModel.Description("Reserved 35")]
        [XmlEnum("Profile35")]
        PELDARELDualMaster,
        [System.ComponentModel.Description("Reserved 36")]
        [XmlEnum("Profile36")]
        QuadatorMasterSupervisor,
        [System.ComponentModel.Description("Reserved 37")]
        [XmlEnum("Profile37")]
        SlaveQuadator,
        [System.ComponentModel.Description("Reserved 38")]
        [XmlEnum("Profile38")]
        OrionBrusaNLG5,
        [System.ComponentModel.Description("Reserved 39")]
        [XmlEnum("Profile39")]
        OrionElcon,
        [System.ComponentModel.Description("Reserved 40")]
        [XmlEnum("P40byd")]
        BydEss,
        [System.ComponentModel.Description("Reserved 41")]
        [XmlEnum("Profile41")]
        QuadatorBrusaNLG5,
        [System.ComponentModel.Description("Reserved 42")]
        [XmlEnum("Profile42")]
        QuadatorRaceCar,
        /// <summary>
        /// Written as "P32Weco" although its value is 43, and PylonHV250K below is written as
        /// "P33PylonHV250" at 46, so the digits in XmlEnum text cannot be read as the member's
        /// number.
        /// </summary>
        [System.ComponentModel.Description("Reserved 43")]
        [XmlEnum("P32Weco")]
        Weco,
        [System.ComponentModel.Description("Reserved 44")]
        [XmlEnum("P44Soltaro")]
        Soltaro,
        [System.ComponentModel.Description("Reserved 45")]
        [XmlEnum("P45LiA")]
        MppSolarLiA,
        [System.ComponentModel.Description("Reserved 46")]
        [XmlEnum("P33PylonHV250")]
        PylonHV250K,
        [System.ComponentModel.Description("Reserved 47")]
        [XmlEnum("P47TBB")]
        TbbPower,
        // Modes the data models (Garlelio.Data) name that have no counterpart above.
        Normal = 48,
        ModbusPlus = 49,
        WattNodeProfibus = 50,
        Nissan_leaf_2Packs = 51,
        Nissan_leaf_4Packs = 52,
        Nissan_leaf_24kWh = 53,
        BMW_I3 = 54,
        Engo_25kWh = 55,
        Engo_50kwH = 56,
        Zeva_10kWh = 57,
        Zeva_12kWh = 58,
        MitsubishiPhev = 59,
        KiaSoul2014PHEV = 60,
        ToyotaPHEV2022 = 61,
        ToyotaPHEV2022_8Ah = 62,
        MathLog = 63,
        KiaSoulEv55SohReset = 64,
        ToyotaRav4SohReset2 = 65,
        Jaguar_iPace = 66,
        Volvo = 67,
        VolvoReset = 68,
        VolvoRestoreSoh = 69,
        GMBolt = 70,
        KiaSoulEv64Soh = 71,
        KiaSoulEv64SohReset = 72,
        NissanXtrailPhev = 73,
        TestHardware = 74,
        ToyotaPriusPlug = 75,
        ToyotaPriusPlugReset = 76,
        DotNet_v0 = 77,
        ToyotaRav4 = 78,
        MitsubishiPhevReset = 79,
        Diagnose = 80,
        JLR_PHEV = 81,
        FordMach1 = 82,
        GMBoltFault = 83,
        MPPT = 84,
        // Names the app's setup pages (BrilaRo view models) use that have no counterpart above.
        Tgb = 85,
        CanOpen = 86,
        VectorH103 = 87,
        VectorHv160 = 88,
    }

    /// <summary>
    /// Unknown is 0, so an unset state shows the Not defined label; Timeout and Disabled follow
    /// implicitly as 2 and 3 and carry no Description.
    /// </summary>
    public enum CanbusOpStates : byte
    {
        [System.ComponentModel.Description("Not defined")]
        Unknown = 0,
        [System.ComponentModel.Description("Active Link")]
        Active,
        Timeout,
        Disabled,
    }
    #endregion canbus related

}
