/*
 * Device-wide status snapshot: time, auth and operating state, one SetupVers value per setup area,
 * diff tick counters, per-channel traffic counters, Wifi link details, Mqtt state, session record
 * counts, the latest trace text and a generic acknowledgement. SetupVersGlobal sits beside
 * thirteen per-area versions. Each per-area version has the same ushort type as the SetupVers on
 * the matching setup schema, for example ISystemSetupSchema or IShuntSetupSchema. All of these are
 * plain settable properties with no links enforced between them.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ISystemStatusSchema
    {
        /// <summary>
        /// AmbientTemp is an sbyte, so it holds whole values from -128 to 127.
        /// </summary>
        sbyte AmbientTemp { get; set; }

        SysAuthModes AuthMode { get; set; }

        DateTime DeviceTime { get; set; }

        bool IgnoreWhenCellsOverdue { get; set; }

        bool IgnoreWhenShuntsOverdue { get; set; }

        bool IsInitialStartup { get; set; }

        bool MonitoringEnabled { get; set; }

        bool MqttIsActiveBroadcast { get; set; }
        SysOpStates OpState { get; set; }

        bool ProcessControl { get; set; }

        ushort SetupVersGlobal { get; set; }

        ushort SetupVersCellGroup { get; set; }

        ushort SetupVersCharge { get; set; }

        ushort SetupVersCommsCh { get; set; }

        ushort SetupVersCritical { get; set; }

        ushort SetupVersDischarge { get; set; }

        ushort SetupVersExpansion { get; set; }

        ushort SetupVersRemote { get; set; }

        ushort SetupVersScheduler { get; set; }

        ushort SetupVersSocLimit { get; set; }

        ushort SetupVersShunt { get; set; }

        ushort SetupVersSystem { get; set; }

        ushort SetupVersThermal { get; set; }

        ushort SetupVersLifetime { get; set; }

        ushort DiffBypassTicks { get; set; }

        ushort DiffTempTicks { get; set; }

        ushort DiffVoltTicks { get; set; }

        ushort DiffLogicTicks { get; set; }

        ushort DiffParamTicks { get; set; }

        DateTime StartupTime { get; set; }

        decimal SupplyVolt { get; set; }

        ushort AuthToken { get; set; }

        ushort AuthRejectTicks { get; set; }

        /// <summary>
        /// TechAuthKey is a uint and AuthToken a ushort, while ISenderProxy.Modify_AuthKey takes
        /// int keys. Moving a key between uint and int needs an explicit cast.
        /// </summary>
        uint TechAuthKey { get; set; }

        /// <summary>
        /// USB, Wifi and Mqtt each have four ushort counters in the same order: RxCmd, RxUnknown,
        /// RxError and TxCmd. MqTelem has only RxError and TxCmd.
        /// </summary>
        ushort UsbRxCmdTicks { get; set; }

        ushort UsbRxUnknownTicks { get; set; }

        ushort UsbRxErrorTicks { get; set; }

        ushort UsbTxCmdTicks { get; set; }

        WifiOpStates WifiState { get; set; }

        ushort WifiRxCmdTicks { get; set; }

        ushort WifiRxUnknownTicks { get; set; }

        ushort WifiRxErrorTicks { get; set; }

        ushort WifiTxCmdTicks { get; set; }

        /// <summary>
        /// WifiRssi is an sbyte, so it ranges from -128 to 127.
        /// </summary>
        sbyte WifiRssi { get; set; }

        ushort WifiStatus { get; set; }

        string WifiMacAddr { get; set; }

        string WifiSSID { get; set; }

        string WifiPassPhrase { get; set; }

        ushort MqttState { get; set; }

        ushort MqttRxCmdTicks { get; set; }

        ushort MqttRxUnknownTicks { get; set; }

        ushort MqttRxErrorTicks { get; set; }

        ushort MqttTxCmdTicks { get; set; }

        bool MqttDetectOnlineLink { get; set; }

        bool MqttDeviceRxOnline { get; set; }

        byte MqttPollRxToken { get; set; }

        ushort Watchdog05SecTicks { get; set; }

        ushort MqTelemRxErrorTicks { get; set; }

        ushort MqTelemTxCmdTicks { get; set; }

        DateTime QuickSessRecentTime { get; set; }

        /// <summary>
        /// Each session type has a current and a maximum record count, both ushort. Nothing here
        /// keeps the current count at or below the maximum.
        /// </summary>
        ushort QuickSessNumOfRecords { get; set; }

        ushort QuickSessMaxNumOfRecords { get; set; }

        ushort DailySessNumOfRecords { get; set; }

        ushort DailySessMaxNumOfRecords { get; set; }

        string OpTraceText { get; set; }

        DateTime OpTraceTime { get; set; }

        /// <summary>
        /// GenericAck_Rqst, GenericAck_Outcome and GenericAck_Time are three separately settable
        /// properties. A reader sees one matching acknowledgement only if all three were set
        /// together.
        /// </summary>
        ushort GenericAck_Rqst { get; set; }

        ushort GenericAck_Outcome { get; set; }

        DateTime GenericAck_Time { get; set; }
    }
}
