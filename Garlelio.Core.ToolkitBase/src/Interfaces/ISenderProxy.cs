/*
 * Declares the outbound command set for one device: each method names a single request, such as
 * delete, append, fetch, modify, start, reset, run a task or write a setup schema. Every method
 * returns void, so no reply comes back through the call itself. The SenderPacket event is the only
 * way the interface declares for anything to come back to callers. The interface sets no order in
 * which the calls must be made.
 */
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Settings.Types;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ISenderProxy
    {
        event SenderPacketHandler SenderPacket;

        /// <summary>
        /// Dispose is a plain member here and the interface does not extend IDisposable, so a
        /// variable typed as ISenderProxy cannot go in a using statement and Dispose must be called
        /// explicitly.
        /// </summary>
        void Dispose();

        void DeleteAll_DailySession();

        void DeleteAll_QuickSession();

        void Append_DailySession();

        void Append_QuickSession();

        void Fetch_CmuCombinedSum(ushort nodeID);

        void Fetch_DailySessionHistory(uint recordID);

        void Fetch_ListWifiAP();

        void Fetch_QuickSessionHistory(uint recordID);

        void Fetch_WifiRadioStatus();
        void Modify_AuthKey(int AuthKeyOrig, int AuthKeyNew);

        void Modify_AuthMode(int AuthKey, SysAuthModes AuthMode);

        void Modify_BypassTestOutcome(BypassTestOutcomes bypassOutcome);

        /// <summary>
        /// msgdata is a single ulong, so one call carries at most 8 bytes of data alongside id, len
        /// and the ext flag.
        /// </summary>
        void Modify_PostCanbusAdhocMsg(uint id, ulong msgdata, ushort len, bool ext);

        void Modify_PostCanbusCmd(uint option1, uint option2);

        void Modify_CellGroupPollMode(CmuPollerModes pollMode);

        /// <summary>
        /// Takes the same CmuPollerModes argument as Modify_CellGroupPollMode; at this level the
        /// two differ only by name.
        /// </summary>
        void Modify_CellGroupPollModeWaitConfirm(CmuPollerModes pollMode);

        void Modify_CellMonBypass(ushort nodeID, ushort override_BypassPWM, int override_Timems);

        void Modify_CellMonLED(ushort nodeID, ushort ledCtrl, int override_Timems);

        void Modify_CellMonVoltCalStarting(ushort nodeID, decimal override_OffsetV);

        void Modify_JoinWifiAP(string ssid, string pwd);
        void Modify_ForgetWifiAP();

        void Modify_SocCycles(ushort SocCycles);

        void Modify_SystemDataPreset(ushort preset);

        void Modify_SystemManufacturing(ushort HardwareVers, uint SerialNo);

        void Modify_SystemTimeSync();

        void Modify_ToSocCapacity(decimal SoC);

        void Modify_WifiTxMode(WifiPollerModes pollMode);

        void Modify_WizardRecentTime();

        void Modify_MqttEnable();
        void Modify_MqttDisable();
        void Modify_MqttFullCache();

        void Start_WifiProg();

        void Start_HttpProg(string url);

        void Start_ActiveBroadcast(short Interval);

        void Reboot_Device();

        void TripWatchDog();

        /// <summary>
        /// The overload is picked by the enum type of the argument. A literal 0 converts implicitly
        /// to both CommandTypes and CmdRequestTypes, so RequestInfo(0) is ambiguous and needs a
        /// cast.
        /// </summary>
        void RequestInfo(CommandTypes info);

        void RequestInfo(CmdRequestTypes query);

        void Reset_DailySession();

        void Reset_DeviceToDefault();

        void Reset_LifetimeCounters();

        void RunTaskFactory(FactorySubTasks condition);

        void RunTaskTechnician(TechnicianSubTasks condition);

        /// <summary>
        /// Write overloads are chosen at compile time by the static schema type. An object that
        /// implements several of these schema interfaces must be cast to one of them to select an
        /// overload.
        /// </summary>
        void Write(IControlRemoteSetupSchema setup, ushort part);

        void Write(ICellGroupSetupSchema setup, ushort part);

        void Write(ICommsChSetupSchema setup);

        void Write(ITimeSyncSetupSchema setup);

        void Write(IControlChargeSetupSchema setup, ushort part);

        /// <summary>
        /// IControlChargeSetupSchema, IControlDischargeSetupSchema and IShuntSetupSchema each have
        /// a Write overload without the part argument. Leaving part out calls that separate
        /// overload rather than supplying a default part.
        /// </summary>
        void Write(IControlChargeSetupSchema setup);

        void Write(IControlCriticalSetupSchema setup, ushort part);

        void Write(IControlDischargeSetupSchema setup, ushort part);

        void Write(IControlDischargeSetupSchema setup);

        void Write(IControlSchedulerSetupSchema setup, ushort part);

        void Write(IControlStripCycleSetupSchema setup);

        void Write(IControlSocLimitSetupSchema setup);

        void Write(IControlThermalSetupSchema setup);

        void Write(IExpansionSetupSchema setup);

        void Write(IShuntSetupSchema setup, ushort part);

        void Write(IShuntSetupSchema setup);

        void Write(ISystemSetupSchema setup);

        void Write(IShuntMetricsSchema setup);

        void Write(ILifetimeMetricsSchema setup, ushort part);

        void Write(IMqttPropSetupSchema setup, ushort part);
        void Write(IMqttTimingSetupSchema setup);
    }
}
