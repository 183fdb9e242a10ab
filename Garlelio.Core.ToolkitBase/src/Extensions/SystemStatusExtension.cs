/*
 * Copies a full system status snapshot from one ISystemStatusSchema object onto another by
 * assigning each property in turn. Nothing is compared or filtered. Operating state, setup version
 * stamps, diagnostic tick counters, authorisation values, USB, Wi-Fi and MQTT link details,
 * session record counts, the operation trace and the last generic acknowledgement all go across as
 * they are.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class SystemStatusExtension
    {
        /// <summary>
        /// Writes into target in place and returns nothing. A null target or source raises
        /// NullReferenceException on the first assignment, and a setter that throws partway leaves
        /// target partly updated.
        /// </summary>
        public static void Copy(this ISystemStatusSchema target,ISystemStatusSchema source)
        {
            target.AmbientTemp = source.AmbientTemp;
            target.AuthMode = source.AuthMode;
            target.DeviceTime = source.DeviceTime;
            target.IgnoreWhenCellsOverdue = source.IgnoreWhenCellsOverdue;
            target.IgnoreWhenShuntsOverdue = source.IgnoreWhenShuntsOverdue;
            target.IsInitialStartup = source.IsInitialStartup;
            target.MonitoringEnabled = source.MonitoringEnabled;
            target.MqttIsActiveBroadcast = source.MqttIsActiveBroadcast;
            target.OpState = source.OpState;
            target.ProcessControl = source.ProcessControl;
            // The per-area setup version stamps are copied together with the global one, so target
            // ends up with the same full set of stamps as source even when only one area changed.
            target.SetupVersGlobal = source.SetupVersGlobal;
            target.SetupVersCellGroup = source.SetupVersCellGroup;
            target.SetupVersCharge = source.SetupVersCharge;
            target.SetupVersCommsCh = source.SetupVersCommsCh;
            target.SetupVersCritical = source.SetupVersCritical;
            target.SetupVersDischarge = source.SetupVersDischarge;
            target.SetupVersExpansion = source.SetupVersExpansion;
            target.SetupVersRemote = source.SetupVersRemote;
            target.SetupVersScheduler = source.SetupVersScheduler;
            target.SetupVersSocLimit = source.SetupVersSocLimit;
            target.SetupVersShunt = source.SetupVersShunt;
            target.SetupVersSystem = source.SetupVersSystem;
            target.SetupVersThermal = source.SetupVersThermal;
            target.SetupVersLifetime = source.SetupVersLifetime;
            // The Diff*Ticks counters, and further on the USB, Wi-Fi, MQTT and telemetry Rx/Tx
            // tick counters, are copied as absolute values, not added to target's existing counts.
            target.DiffBypassTicks = source.DiffBypassTicks;
            target.DiffTempTicks = source.DiffTempTicks;
            target.DiffVoltTicks = source.DiffVoltTicks;
            target.DiffLogicTicks = source.DiffLogicTicks;
            target.DiffParamTicks = source.DiffParamTicks;
            target.StartupTime = source.StartupTime;
            target.SupplyVolt = source.SupplyVolt;
            // Authorisation values, and later the Wi-Fi passphrase, are carried across like any
            // other field, so target holds the same credentials as source after the call.
            target.AuthToken = source.AuthToken;
            target.AuthRejectTicks = source.AuthRejectTicks;
            target.TechAuthKey = source.TechAuthKey;
            target.UsbRxCmdTicks = source.UsbRxCmdTicks;
            target.UsbRxUnknownTicks = source.UsbRxUnknownTicks;
            target.UsbRxErrorTicks = source.UsbRxErrorTicks;
            target.UsbTxCmdTicks = source.UsbTxCmdTicks;
            target.WifiState = source.WifiState;
            target.WifiRxCmdTicks = source.WifiRxCmdTicks;
            target.WifiRxUnknownTicks = source.WifiRxUnknownTicks;
            target.WifiRxErrorTicks = source.WifiRxErrorTicks;
            target.WifiTxCmdTicks = source.WifiTxCmdTicks;
            target.WifiRssi = source.WifiRssi;
            target.WifiStatus = source.WifiStatus;
            target.WifiMacAddr = source.WifiMacAddr;
            target.WifiSSID = source.WifiSSID;
            target.WifiPassPhrase = source.WifiPassPhrase;
            target.MqttState = source.MqttState;
            target.MqttRxCmdTicks = source.MqttRxCmdTicks;
            target.MqttRxUnknownTicks = source.MqttRxUnknownTicks;
            target.MqttRxErrorTicks = source.MqttRxErrorTicks;
            target.MqttTxCmdTicks = source.MqttTxCmdTicks;
            target.MqttDetectOnlineLink = source.MqttDetectOnlineLink;
            target.MqttDeviceRxOnline = source.MqttDeviceRxOnline;
            target.MqttPollRxToken = source.MqttPollRxToken;
            target.Watchdog05SecTicks = source.Watchdog05SecTicks;
            target.MqTelemRxErrorTicks = source.MqTelemRxErrorTicks;
            target.MqTelemTxCmdTicks = source.MqTelemTxCmdTicks;
            // Session record counts are copied alongside their maximums, keeping each count paired
            // with the limit reported in the same snapshot.
            target.QuickSessRecentTime = source.QuickSessRecentTime;
            target.QuickSessNumOfRecords = source.QuickSessNumOfRecords;
            target.QuickSessMaxNumOfRecords = source.QuickSessMaxNumOfRecords;
            target.DailySessNumOfRecords = source.DailySessNumOfRecords;
            target.DailySessMaxNumOfRecords = source.DailySessMaxNumOfRecords;
            target.OpTraceText = source.OpTraceText;
            target.OpTraceTime = source.OpTraceTime;
            // Copying the acknowledgement request, outcome and time as a group means that, once
            // the call completes, all three come from the same snapshot.
            target.GenericAck_Rqst = source.GenericAck_Rqst;
            target.GenericAck_Outcome = source.GenericAck_Outcome;
            target.GenericAck_Time = source.GenericAck_Time;
        }
    }
}
