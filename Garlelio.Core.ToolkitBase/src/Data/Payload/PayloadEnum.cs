/*
 * Declares 16-bit codes that name each kind of message, a callback shape that hands a packet's
 * bytes to a sender, and a separate numbering of update notices. MsgTypes members fall into
 * families that mostly share a high byte and differ in the low byte, with version-suffixed names
 * beside an unsuffixed one. Description attributes hold display labels that System.ComponentModel
 * can read back per member. MsgUpdateStatus is numbered on its own, so its values do not line up
 * with MsgTypes.
 */
using System.Linq;


namespace Garlelio.Core.ToolkitBase.Data.Payload
{
    /// <summary>
    /// Takes the whole packet as one byte array and returns void, so a handler gives its caller no
    /// result.
    /// </summary>
    public delegate void SenderPacketHandler(byte[] buffer);

    /// <summary>
    /// Backed by ushort, so every code fits in two bytes; the largest value here is 0x7D31. Members
    /// without a Description attribute have no label for a reader of that attribute to find.
    /// </summary>
    public enum MsgTypes : ushort
    {
        /// <summary>
        /// Zero is the default of any unset MsgTypes field or array slot, so an uninitialised value
        /// reads as Unknown rather than as a real message.
        /// </summary>
        Unknown = 0,



        #region telemetry for all status related


        /// <summary>
        /// The three rapid codes share high byte 0x3E and differ in the low byte: 0x3E33, 0x3E32
        /// and 0x3E5A. The unsuffixed member's label says CellStats rather than Rapid, so a lookup
        /// by description text must use that wording.
        /// </summary>
        [System.ComponentModel.Description("Telemetry CellStats Status")]
        StatusRapidInfo = 0x3E33,
        [System.ComponentModel.Description("Telemetry Rapid Status (v2)")]
        StatusRapidInfo_02 = 0x3E32,
        [System.ComponentModel.Description("Telemetry Rapid Status (v1)")]
        StatusRapidInfo_01 = 0x3E5A,

        /// <summary>
        /// Declaration order here (unsuffixed, _03, _01, _02) is not numeric order; Enum.GetValues
        /// sorts by value, giving _02 at 0x3F32, _03 at 0x3F33, the unsuffixed 0x3F34, then _01 at
        /// 0x3F5A.
        /// </summary>
        [System.ComponentModel.Description("Telemetry Shunt Status")]
        StatusFastInfo = 0x3F34,
        [System.ComponentModel.Description("Telemetry Fast Status (v3)")]
        StatusFastInfo_03 = 0x3F33,
        [System.ComponentModel.Description("Telemetry Fast Status (v1)")]
        StatusFastInfo_01 = 0x3F5A,
        [System.ComponentModel.Description("Telemetry Fast Status (v2)")]
        StatusFastInfo_02 = 0x3F32,

        [System.ComponentModel.Description("Telemetry Slow Status")]
        StatusSlowInfo = 0x4033,
        [System.ComponentModel.Description("Telemetry Slow Status (v2)")]
        StatusSlowInfo_02 = 0x4032,
        [System.ComponentModel.Description("Telemetry Slow Status (v1)")]
        StatusSlowInfo_01 = 0x405A,

        /// <summary>
        /// The rapid, fast and slow v1 codes end in low byte 0x5A, but the communication v1 code is
        /// 0x6131, so the low byte alone does not mark a version.
        /// </summary>
        [System.ComponentModel.Description("Telemetry Communication Status")]
        StatusCommsInfo = 0x6133,
        [System.ComponentModel.Description("Telemetry Communication Status (v2)")]
        StatusCommsInfo_02 = 0x6132,
        [System.ComponentModel.Description("Telemetry Communication Status (v1)")]
        StatusCommsInfo_01 = 0x6131,

        #endregion telemetry for all status related


        #region Device Setup - any setting from HW or Control

        /// <summary>
        /// Six codes share high byte 0x4A; the unsuffixed member at 0x4A36 tops the 0x33 to 0x36
        /// run, while _01 and _02 sit at 0x4A59 and 0x4A58.
        /// </summary>
        [System.ComponentModel.Description("HW System Setup")]
        SystemSetupInfo = 0x4A36,
        [System.ComponentModel.Description("HW System Setup (v5)")]
        SystemSetupInfo_05 = 0x4A35,
        [System.ComponentModel.Description("HW System Setup (v4)")]
        SystemSetupInfo_04 = 0x4A34,
        [System.ComponentModel.Description("HW System Setup (v1)")]
        SystemSetupInfo_01 = 0x4A59,
        [System.ComponentModel.Description("HW System Setup (v2)")]
        SystemSetupInfo_02 = 0x4A58,
        [System.ComponentModel.Description("HW System Setup (v3)")]
        SystemSetupInfo_03 = 0x4A33,

        [System.ComponentModel.Description("HW CellGroup Setup")]
        CellGroupSetupInfo = 0x4B36,
        [System.ComponentModel.Description("HW CellGroup Setup (v1)")]
        CellGroupSetupInfo_01 = 0x4B59,
        [System.ComponentModel.Description("HW CellGroup Setup (v2)")]
        CellGroupSetupInfo_02 = 0x4B58,
        [System.ComponentModel.Description("HW CellGroup Setup (v3)")]
        CellGroupSetupInfo_03 = 0x4B33,
        [System.ComponentModel.Description("HW CellGroup Setup (v4)")]
        CellGroupSetupInfo_04 = 0x4B34,
        [System.ComponentModel.Description("HW CellGroup Setup (v5)")]
        CellGroupSetupInfo_05 = 0x4B35,

        [System.ComponentModel.Description("HW Shunt Setup")]
        ShuntSetupInfo = 0x4C34,
        [System.ComponentModel.Description("HW Shunt Setup (v1)")]
        ShuntSetupInfo_01 = 0x4C59,
        [System.ComponentModel.Description("HW Shunt Setup (v2)")]
        ShuntSetupInfo_02 = 0x4C58,
        [System.ComponentModel.Description("HW Shunt Setup (v3)")]
        ShuntSetupInfo_03 = 0x4C33,

        [System.ComponentModel.Description("HW Expansion Setup")]
        ExpanSetupInfo = 0x4D34,
        [System.ComponentModel.Description("HW Expansion Setup (v1)")]
        ExpanSetupInfo_01 = 0x4D59,
        [System.ComponentModel.Description("HW Expansion Setup (v2)")]
        ExpanSetupInfo_02 = 0x4D58,
        [System.ComponentModel.Description("HW Expansion Setup (v3)")]
        ExpanSetupInfo_03 = 0x4D33,

        [System.ComponentModel.Description("HW Integration Setup")]
        CommsChSetupInfo = 0x5335,
        [System.ComponentModel.Description("HW Integration Setup (v1)")]
        CommsChSetupInfo_01 = 0x5359,
        [System.ComponentModel.Description("HW Integration Setup (v2)")]
        CommsChSetupInfo_02 = 0x5358,
        [System.ComponentModel.Description("HW Integration Setup (v3)")]
        CommsChSetupInfo_03 = 0x5333,
        [System.ComponentModel.Description("HW Integration Setup (v4)")]
        CommsChSetupInfo_04 = 0x5334,

        /// <summary>
        /// MQTT settings are split into one code per group of fields under high byte 0x55, with low
        /// bytes 0x30 to 0x35 for the Prop group and 0x37 to 0x39 for the Telem group, leaving 0x36
        /// unassigned. The matching save codes further down reuse the same low bytes under 0x75.
        /// </summary>
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Password)")]
        MqttPropSetupInfo_Password = 0x5530,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (General)")]
        MqttPropSetupInfo_General = 0x5531,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Identity)")]
        MqttPropSetupInfo_Identity = 0x5532,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Topic)")]
        MqttPropSetupInfo_Topic = 0x5533,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (CloudKey)")]
        MqttPropSetupInfo_CloudKey = 0x5534,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Timing)")]
        MqttPropSetupInfo_Timing = 0x5535,

        [System.ComponentModel.Description("HW Mqtt Telem Setup (Password)")]
        MqTelemSetupInfo_Password = 0x5537,
        [System.ComponentModel.Description("HW Mqtt Telem Setup (General)")]
        MqTelemSetupInfo_General = 0x5538,
        [System.ComponentModel.Description("HW Mqtt Telem Setup (Identity)")]
        MqTelemSetupInfo_Identity = 0x5539,

        /// <summary>
        /// The _01 and _02 codes here carry no Description, as do the older charge and discharge
        /// codes below, so they have no label to read from that attribute.
        /// </summary>
        [System.ComponentModel.Description("Control Critical Setup")]
        CriticalSetupInfo = 0x4F33,
        CriticalSetupInfo_01 = 0x4F59,
        CriticalSetupInfo_02 = 0x4F58,

        [System.ComponentModel.Description("Control Charging Setup")]
        ChargeSetupInfo = 0x5034,
        [System.ComponentModel.Description("Control Charging Setup (v3)")]
        ChargeSetupInfo_03 = 0x5033,
        ChargeSetupInfo_02 = 0x5058,
        ChargeSetupInfo_01 = 0x5059,

        [System.ComponentModel.Description("Control Discharge Setup")]
        DischgSetupInfo = 0x5158,
        DischgSetupInfo_01 = 0x5159,

        [System.ComponentModel.Description("Control Thermal Setup")]
        ThermalSetupInfo = 0x5233,
        [System.ComponentModel.Description("Control Thermal Setup (v1)")]
        ThermalSetupInfo_01 = 0x5259,
        [System.ComponentModel.Description("Control Thermal Setup (v2)")]
        ThermalSetupInfo_02 = 0x5258,

        [System.ComponentModel.Description("Control Remote Setup")]
        RemoteSetupInfo = 0x4E33,
        [System.ComponentModel.Description("Control Remote Setup (v2)")]
        RemoteSetupInfo_02 = 0x4E58,
        [System.ComponentModel.Description("Control Remote Setup (v1)")]
        RemoteSetupInfo_01 = 0x4E59,

        [System.ComponentModel.Description("Control Scheduler A Setup")]
        SchedulerASetupInfo = 0x5931,
        [System.ComponentModel.Description("Control Scheduler B Setup")]
        SchedulerBSetupInfo = 0x5932,

        /// <summary>
        /// StripCycle (0x5A31) and TimeSync (0x5A32) share high byte 0x5A although they are
        /// different settings, so the high byte alone does not identify a setting.
        /// </summary>
        [System.ComponentModel.Description("Control StripCycle Setup")]
        StripCycleSetupInfo = 0x5A31,

        [System.ComponentModel.Description("TimeSync Setup")]
        TimeSyncSetupInfo = 0x5A32,
        [System.ComponentModel.Description("Control SocLimit Setup")]
        SocLimitSetupInfo = 0x5B31,

        [System.ComponentModel.Description("Control Misc A Setup")]
        MiscA_SetupInfo = 0x7B31,

        #endregion Device Setup - any setting from HW or Control


        #region telemetry - cell monitor data

        [System.ComponentModel.Description("Telemetry Cellmon Bypass (v1)")]
        CellNodeBypassInfo_01 = 0x3D31,
        [System.ComponentModel.Description("Telemetry Cellmon Bypass")]
        CellNodeBypassInfo = 0x3D32,

        [System.ComponentModel.Description("Telemetry Cellmon Comms")]
        CellNodeCommsInfo = 0x5761,

        /// <summary>
        /// Labelled as the v1 cell monitor status, this 0x415A code pairs with CellNodeStatusInfo
        /// at 0x4132 despite the different naming style.
        /// </summary>
        [System.ComponentModel.Description("Telemetry Cellmon Status (v1)")]
        CELLS_STATUS_INFO = 0x415A,
        [System.ComponentModel.Description("Telemetry Cellmon Status")]
        CellNodeStatusInfo = 0x4132,

        /// <summary>
        /// CellNodeParamInfo (0x4233) and the CellsFull pair (0x4232, 0x425A) share high byte 0x42,
        /// so parameter and full records sit in one numeric family.
        /// </summary>
        [System.ComponentModel.Description("Telemetry Cellmon Param")]
        CellNodeParamInfo = 0x4233,

        [System.ComponentModel.Description("Telemetry Cellmon Full")]
        CellsFullInfo = 0x4232,
        CellsFullInfo_01 = 0x425A,

        /// <summary>
        /// These four upper-case codes and SYSTEM_EXTSTATUS_INFO below all end in low byte 0x5A and
        /// have no Description attribute.
        /// </summary>
        CELLS_RAPID_STATS_INFO = 0x435A,
        CELLS_GRPSTATUS_INFO = 0x445A,

        SHUNT_STATUS1_INFO = 0x455A,
        SHUNT_STATUS2_INFO = 0x465A,

        #endregion telemetry - cell monitor data

        [System.ComponentModel.Description("Telemetry CtrlLogic Status")]
        ControlLogicStatusInfo = 0x4733,
        [System.ComponentModel.Description("Telemetry CtrlLogic Status (v2)")]
        ControlLogicStatusInfo_02 = 0x4732,
        [System.ComponentModel.Description("Telemetry CtrlLogic Status (v1)")]
        ControlLogicStatusInfo_01 = 0x475A,
        SYSTEM_EXTSTATUS_INFO = 0x485A,
        [System.ComponentModel.Description("Telemetry Remote Status")]
        RemoteStatusInfo = 0x4932,
        RemoteStatusInfo_01 = 0x495A,


        #region Session data - chg/dischg/powerup_cycle/session_rapid
        /// <summary>
        /// QuickSessionMetrics at 0x5431 further down shares high byte 0x54 with these daily
        /// session codes.
        /// </summary>
        [System.ComponentModel.Description("Session Daily Progressive")]
        DailySessionInfo = 0x5432,
        DailySessionInfo_01 = 0x5457,
        #endregion Session data - chg/dischg/powerup_cycle/session_rapid


        #region support - event log, metric history, history

        [System.ComponentModel.Description("Event-ALERT-Critical")]
        EventLog_Critical = 0x7731,
        [System.ComponentModel.Description("Event-WARN-Charge")]
        EventLog_Charge = 0x7732,
        [System.ComponentModel.Description("Event-WARN-Discharge")]
        EventLog_Discharge = 0x7733,

        [System.ComponentModel.Description("Metrics Shunt")]
        ShuntMetrics = 0x7832,
        [System.ComponentModel.Description("Metrics Shunt (v1)")]
        ShuntMetrics_01 = 0x7857,

        [System.ComponentModel.Description("Metrics Session")]
        QuickSessionMetrics = 0x5431,

        /// <summary>
        /// Holds 0x5831, the same value as CmdSave_ShuntMetric, so the two names compare equal,
        /// cannot both be case labels in one switch, and converting 0x5831 to text may give either
        /// name.
        /// </summary>
        [System.ComponentModel.Description("History Daily Session")]
        DailySessionHistResp = 0x5831,
        [System.ComponentModel.Description("History Quick Session")]
        QuickSessionHistResp = 0x6831,

        [System.ComponentModel.Description("Metrics Lifetime (v1)")]
        LifetimeMetric_01 = 0x5657,
        [System.ComponentModel.Description("Metrics Lifetime (v2)")]
        LifetimeMetric_02 = 0x5632,
        [System.ComponentModel.Description("Metrics Lifetime A (v3)")]
        LifetimeMetricA_03 = 0x5633,
        [System.ComponentModel.Description("Metrics Lifetime B")]
        LifetimeMetricB = 0x5634,
        [System.ComponentModel.Description("Metrics Lifetime A")]
        LifetimeMetricA = 0x5635,

        #endregion support - event log, metric history, history


        #region Device Discovery

        /// <summary>
        /// The v1 system discovery code uses low byte 0x75, while the device discovery codes run
        /// 0x3031 to 0x3033.
        /// </summary>
        [System.ComponentModel.Description("Discovery System")]
        SystemDiscoInfo = 0x5732,
        [System.ComponentModel.Description("Discovery System (v1)")]
        SystemDiscoInfo_01 = 0x5775,

        [System.ComponentModel.Description("Discovery Device")]
        DeviceDiscoInfo_01 = 0x3031,
        [System.ComponentModel.Description("Discovery Device (v2)")]
        DeviceDiscoInfo_02 = 0x3032,
        [System.ComponentModel.Description("Discovery Device (v3)")]
        DeviceDiscoInfo_03 = 0x3033,

        #endregion Device Discovery



        #region design but not in operation
        [System.ComponentModel.Description("Heartbeat Display Status")]
        StatusLiveDisplayInfo = 0x3234,
        [System.ComponentModel.Description("Telemetry Display Status (v3)")]
        StatusLiveDisplayInfo_03 = 0x3233,
        [System.ComponentModel.Description("Telemetry Display Status (v2)")]
        StatusLiveDisplayInfo_02 = 0x3232,
        [System.ComponentModel.Description("Telemetry Display Status (v1)")]
        StatusLiveDisplayInfo_01 = 0x3231,
        #endregion design but not in operation



        #region Setup Save - update control setup

        #region Device connection link
        /// <summary>
        /// Reply codes share high byte 0x31; the link code's low byte 0x3F stands apart from the
        /// consecutive 0x61 to 0x64 run of the other four, and only it has a Description.
        /// </summary>
        [System.ComponentModel.Description("Device Connection Link")]
        CmdReply_DeviceLink = 0x313F,
        CmdReply_WifiStatus = 0x3161,
        CmdReply_FactoryStatus = 0x3162,
        CmdReply_WifiNearbyList = 0x3163,
        CmdReply_GeneralAck = 0x3164,
        #endregion Device connection link


        /// <summary>
        /// Sits at 0x557A, inside the 0x55 high byte of the MQTT setup codes but outside their 0x30
        /// to 0x39 low bytes.
        /// </summary>
        [System.ComponentModel.Description("Device OpTrace text")]
        CmdInfo_OpTraceText = 0x557A,


        #region HW Setup - Request Save

        /// <summary>
        /// For most setup records the save code's high byte is the info code's high byte plus 0x20,
        /// so the 0x4A system setup family pairs with 0x6A and cell group 0x4B with 0x6B. Low bytes
        /// do not carry over (SystemSetupInfo is 0x4A36, CmdSave_SystemSetup is 0x6A33), so adding
        /// 0x2000 to an info code gives 0x6A36, which names nothing.
        /// </summary>
        CmdSave_SystemSetup_01 = 0x6A31,
        CmdSave_SystemSetup_02 = 0x6A32,
        CmdSave_SystemSetup = 0x6A33,

        /// <summary>
        /// These labels repeat those of the CellGroupSetupInfo codes, so a Description alone does
        /// not tell a save code from an info code.
        /// </summary>
        [System.ComponentModel.Description("HW CellGroup Setup (v1)")]
        CmdSave_CellGroupSetup_01 = 0x6B31,
        [System.ComponentModel.Description("HW CellGroup Setup (v2)")]
        CmdSave_CellGroupSetup_02 = 0x6B32,
        [System.ComponentModel.Description("HW CellGroup Setup")]
        CmdSave_CellGroupSetup = 0x6B33,

        [System.ComponentModel.Description("HW Shunt Setup (v1)")]
        CmdSave_ShuntSetup_01 = 0x6C31,
        [System.ComponentModel.Description("HW Shunt Setup (v2)")]
        CmdSave_ShuntSetup_02 = 0x6C32,
        [System.ComponentModel.Description("HW Shunt Setup")]
        CmdSave_ShuntSetup = 0x6C33,

        CmdSave_ExpansionSetup_01 = 0x6D31,
        CmdSave_ExpansionSetup = 0x6D32,

        CmdSave_CommsChSetup = 0x7332,
        CmdSave_CommsChSetup_01 = 0x7331,

        [System.ComponentModel.Description("HW Mqtt Prop Setup (Password)")]
        CmdSave_MqttPropSetup_Password = 0x7530,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (General)")]
        CmdSave_MqttPropSetup_General = 0x7531,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Identity)")]
        CmdSave_MqttPropSetup_Identity = 0x7532,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Topic)")]
        CmdSave_MqttPropSetup_Topic = 0x7533,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (CloudKey)")]
        CmdSave_MqttPropSetup_CloudKey = 0x7534,
        [System.ComponentModel.Description("HW Mqtt Prop Setup (Timing)")]
        CmdSave_MqttPropSetup_Timing = 0x7535,

        [System.ComponentModel.Description("HW Mqtt Telemetry Setup (Password)")]
        CmdSave_MqTelemSetup_Password = 0x7537,
        [System.ComponentModel.Description("HW Mqtt Telemetry Setup (General)")]
        CmdSave_MqTelemSetup_General = 0x7538,
        [System.ComponentModel.Description("HW Mqtt Telemetry Setup (Identity)")]
        CmdSave_MqTelemSetup_Identity = 0x7539,
        #endregion HW Setup - Request Save


        #region Control Setup - Request Save
        CmdSave_CriticalSetup = 0x6F31,

        [System.ComponentModel.Description("Control Charge setup save")]
        CmdSave_ChargeSetup = 0x7032,
        [System.ComponentModel.Description("Control Charge setup save (v1)")]
        CmdSave_ChargeSetup_01 = 0x7031,

        CmdSave_DischgSetup = 0x7131,

        [System.ComponentModel.Description("Control Thermal Setup")]
        CmdSave_ThermalSetup = 0x7232,
        [System.ComponentModel.Description("Control Thermal Setup (v1)")]
        CmdSave_ThermalSetup_01 = 0x7231,

        [System.ComponentModel.Description("Control Remote Setup")]
        CmdSave_RemoteSetup = 0x6E32,
        [System.ComponentModel.Description("Control Remote Setup (v1)")]
        CmdSave_RemoteSetup_01 = 0x6E31,

        CmdSave_SchedulerASetup = 0x7931,
        CmdSave_SchedulerBSetup = 0x7932,

        CmdSave_StripCycleSetup = 0x7A31,
        [System.ComponentModel.Description("Time Sync Setup")]
        CmdSave_TimeSyncSetup = 0x7A32,
        /// <summary>
        /// SocLimit does not follow the plus 0x20 pairing: its info code is 0x5B31 and its save
        /// code 0x5D31, and MiscA likewise goes from 0x7B31 to 0x7D31.
        /// </summary>
        [System.ComponentModel.Description("Control SocLimit Setup")]
        CmdSave_SocLimitSetup = 0x5D31,

        [System.ComponentModel.Description("Control Misc A Setup")]
        CmdSave_MiscASetup = 0x7D31,

        /// <summary>
        /// The shunt metric info codes sit under 0x78, while this save code is 0x5831, equal to
        /// DailySessionHistResp, so a received 0x5831 cannot be told apart by value alone.
        /// </summary>
        CmdSave_ShuntMetric = 0x5831,
        CmdSave_LifetimeMetric = 0x7631,
        #endregion Control Setup - Request Save


        #region Commands - for Setup Request/Save

        /// <summary>
        /// Command codes run consecutively from 0x2A40 to 0x2A5F, then 0x2A61 to 0x2A69, leaving
        /// 0x2A60 and 0x2A6A to 0x2A6F unassigned before 0x2A70. The compiler accepts duplicate
        /// enum values without warning, so a new command placed in a gap has to be checked against
        /// every existing value by hand.
        /// </summary>
        CmdTask_WifiTxMode = 0x2A40,
        CmdTask_FetchInfo = 0x2A41,
        CmdTask_SystemTimeSync = 0x2A42,
        CmdTask_ModifySocCount = 0x2A43,
        CmdTask_ModifySocCapacity = 0x2A44,
        CmdTask_ModifyAuthMode = 0x2A45,
        CmdTask_CellGroupMode = 0x2A46,
        CmdTask_BypassOutcome = 0x2A47,
        CmdTask_FetchCmuCombinedSum = 0x2A48,
        CmdTask_FetchDailySessionHist = 0x2A49,
        CmdTask_FactorySubTask = 0x2A4A,
        CmdTask_ManualCellMonBypass = 0x2A4B,
        CmdTask_ManualCellMonLed = 0x2A4C,
        CmdTask_ModifyWizardRecentTime = 0x2A4D,
        CmdTask_SystemReboot = 0x2A4E,
        CmdTask_ResetToDefault = 0x2A4F,
        CmdTask_ResetLifetimeCounters = 0x2A50,
        CmdTask_ResetDailySession = 0x2A51,
        CmdTask_AppendDailySession = 0x2A52,
        CmdTask_ResetToFactory = 0x2A53,
        CmdTask_TechSubTask = 0x2A54,
        CmdTask_ForgetWifiAP = 0x2A55,
        CmdTask_JoinWifiAP = 0x2A56,
        CmdTask_ModifySystemManufacturing = 0x2A57,
        CmdTask_ModifyAuthKey = 0x2A58,
        CmdTask_DeleteAllDailySession = 0x2A59,
        CmdTask_AppendQuickSession = 0x2A5A,
        CmdTask_FetchQuickSessionHist = 0x2A5B,
        CmdTask_DeleteAllQuickSession = 0x2A5C,
        CmdTask_ModifySystemDataPreset = 0x2A5D,
        CmdTask_PostCanbusCommand = 0x2A5E,
        CmdTask_CellMonVoltCalStarting = 0x2A5F,
        CmdTask_FetchMultiBundle = 0x2A61,
        CmdTask_TripWatchDog = 0x2A62,

        CmdTask_ModifyMqttEnable = 0x2A63,
        CmdTask_StartWifiProg = 0x2A64,
        CmdTask_StartHttpProg = 0x2A65,
        CmdTask_StartActiveBroadcast = 0x2A66,
        CmdTask_PostCanbusAdhocMsg = 0x2A67,
        CmdTask_ModifyMqttFullCache = 0x2A68,
        CmdTask_ModifyMqttDisable = 0x2A69,

        CmdTask_ModifySimulatorAdjust = 0x2A70,
        #endregion Commands - for Setup Request/Save

        #endregion Setup Save - update control setup
    }

    /// <summary>
    /// Counts from 1 with no member at 0, so default(MsgUpdateStatus) has no name. Its numbers are
    /// unrelated to MsgTypes: MsgTypes.CellNodeStatusInfo is 0x4132 while
    /// MsgUpdateStatus.CellNodeStatusInfo is 2, so a cast between the two enums does not map one
    /// onto the other. Values follow position, so inserting a member shifts every later one.
    /// </summary>
    public enum MsgUpdateStatus
    {
        // possible messages map
        StatusLiveDisplayInfo = 1,
        /// <summary>
        /// This is 2. Each following member is one higher, ending with UpdateUI at 25.
        /// </summary>
        CellNodeStatusInfo,
        CellNodeBypassInfo,
        CellNodeParamInfo,
        CellNodeCommsInfo,
        CellsFullInfo,
        StatusRapidInfo,
        StatusFastInfo,
        ControlRemoteStatus,
        ControlRemoteSetup,
        ShuntSetup,
        StatusSlow,
        ControlLogicStatusInfo,
        ExpanSetupInfo,
        ThermalSetupInfo,
        CriticalSetupInfo,
        DischgSetupInfo,
        ChargeSetupInfo,
        CellGroupSetupInfo,
        DeviceLink,
        CommsChSetupInfo,
        StatusCommsInfo,
        SchedulerASetupInfo,
        SchedulerBSetupInfo,
        /// <summary>
        /// Refresh request with no record of its own (25).
        /// </summary>
        UpdateUI,
    }
}
