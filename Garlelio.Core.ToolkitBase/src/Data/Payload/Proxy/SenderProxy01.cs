/*
 * Builds outgoing byte packets for setup writes, commands and info requests, and hands each one to
 * whoever subscribes to SenderPacket. Every public method follows the same path: pick a static
 * GetBytes builder, pass it the injected _stats and _data, then pass the result to OnSenderPacket.
 * For several setup kinds the builder variant depends on _stats.ProxyTxMode, and multi-part setups
 * choose a builder by part number. Some commands first check _settings.TransportMode and throw
 * instead of sending. RequestInfo(CommandTypes) maps each request onto one or two CmdRequestTypes
 * fetch packets, and the poll-mode wait loop combines a write, a fetch and a read of _data.
 */
using System;
using System.Text;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Payload.TX;
using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Proxy
{
    public class SenderProxy01 : IDisposable, ISenderProxy
    {
        /// <summary>
        /// Passed to every builder, and read directly only by Modify_CellGroupPollModeWaitConfirm
        /// to check the poller mode that has been reported back.
        /// </summary>
        private readonly IDataCache _data;
        /// <summary>
        /// Passed to every builder; its ProxyTxMode also decides which builder variant several
        /// Write overloads use.
        /// </summary>
        private readonly IConnectionMsgHeader _stats;
        /// <summary>
        /// Read only for TransportMode, which decides whether the guarded commands may be sent.
        /// </summary>
        private readonly IWatchMonToolkitSettings _settings;

        public SenderProxy01(
                IDataCache data,
                IConnectionMsgHeader stats,
                IWatchMonToolkitSettings settings
            )
        {
            _data = data;
            _stats = stats;
            _settings = settings;
        }

        /// <summary>
        /// Subscribers get the finished packet bytes; without a subscriber every built packet is
        /// discarded.
        /// </summary>
        public event SenderPacketHandler? SenderPacket;

        /// <summary>
        /// Sole exit point for packets, so every public send method shares its null and
        /// no-subscriber handling.
        /// </summary>
        private void OnSenderPacket(Byte[] txBuffer )
        {
            // A builder that returns null causes no event and no error, so the call returns as if
            // nothing was asked for.
            if (txBuffer == null )
            {
                return;
            }

            // Handlers run synchronously on the caller's thread, so an exception thrown by a
            // handler propagates out of the Write, Modify or Fetch call that built the packet.
            if( SenderPacket != null )
                SenderPacket(txBuffer);
        }

        #region System Methods

        /// <summary>
        /// Only ProxyTxModes.V01 selects the _02 builder. Every other mode, including V02 and
        /// later, uses MsgSaveSystemSetup.
        /// </summary>
        public void Write(ISystemSetupSchema setup)
        {
            Byte[] txBuffer = null;

            if (_stats.ProxyTxMode == ProxyTxModes.V01)
                txBuffer = MsgSaveSystemSetup_02.GetBytes(setup, _stats, _data);
            else
                txBuffer = MsgSaveSystemSetup.GetBytes(setup, _stats, _data);

            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// V01 and V02 both use the _02 builder, and any other mode uses the plain one. The part
        /// argument is not read, so every part value produces the same packet.
        /// </summary>
        public void Write(ICellGroupSetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = null;

            switch (_stats.ProxyTxMode)
            {
                case ProxyTxModes.V02:
                case ProxyTxModes.V01:
                    txBuffer = MsgSaveCellGroupSetup_02.GetBytes(setup, _stats, _data);
                    break;
                default:
                    txBuffer = MsgSaveCellGroupSetup.GetBytes(setup, _stats, _data);
                    break;
            }

            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Same mode split as the cell group setup: V01 or V02 selects MsgSaveShuntSetup_02. The
        /// part argument does not change the packet.
        /// </summary>
        public void Write(IShuntSetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = null;

            switch (_stats.ProxyTxMode)
            {
                case ProxyTxModes.V02:
                case ProxyTxModes.V01:
                    txBuffer = MsgSaveShuntSetup_02.GetBytes(setup, _stats, _data);
                    break;
                default:
                    txBuffer = MsgSaveShuntSetup.GetBytes(setup, _stats, _data);
                    break;
            }

            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Convenience overload that forwards part 1, so it sends exactly what the two-argument
        /// overload sends.
        /// </summary>
        public void Write(IShuntSetupSchema setup)
        {
            Write(setup, 1);
        }

        /// <summary>
        /// No mode check: one builder serves every ProxyTxMode.
        /// </summary>
        public void Write(IExpansionSetupSchema setup)
        {
            Byte[] txBuffer = MsgSaveExpansionSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Only V01 gets the _01 builder here. V02 and later fall through to MsgSaveCommsChSetup,
        /// unlike the cell group and shunt setups, where V02 also uses the variant.
        /// </summary>
        public void Write(ICommsChSetupSchema setup)
        {
            Byte[] txBuffer = null;

            if (_stats.ProxyTxMode == ProxyTxModes.V01)
                txBuffer = MsgSaveCommsChSetup_01.GetBytes(setup, _stats, _data);
            else
                txBuffer = MsgSaveCommsChSetup.GetBytes(setup, _stats, _data);

            OnSenderPacket(txBuffer);
        }


        public void Write(ITimeSyncSetupSchema setup)
        {
            Byte[] txBuffer = MsgSaveTimeSyncSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Each part value selects a different slice of the setup: 1 general, 2 ID, 3 topic, 4
        /// password, 5 cloud key. The caller sends each part with its own call.
        /// </summary>
        public void Write(IMqttPropSetupSchema setup, UInt16 part )
        {
            Byte[] txBuffer = null;

            switch( part )
            {
                case 1:
                    txBuffer = MsgSaveMqttPropGen.GetBytes(setup, _stats, _data);
                    break;
                case 2:
                    txBuffer = MsgSaveMqttPropID.GetBytes(setup, _stats, _data);
                    break;
                case 3:
                    txBuffer = MsgSaveMqttPropTopic.GetBytes(setup, _stats, _data);
                    break;
                case 4:
                    txBuffer = MsgSaveMqttPropPwd.GetBytes(setup, _stats, _data);
                    break;
                case 5:
                    txBuffer = MsgSaveMqttPropCloudKey.GetBytes(setup, _stats, _data);
                    break;
                // Part 0 or anything above 5 returns before OnSenderPacket, so no packet is built
                // or raised.
                default:
                    return;
            }

            OnSenderPacket(txBuffer);
        }


        public void Write(IMqttTimingSetupSchema setup)
        {
            Byte[] txBuffer = MsgSaveMqttPropTimingSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Part numbering differs from the MQTT property overload: here 1 is ID, 2 is password and
        /// 3 is general.
        /// </summary>
        public void Write(IMqttTelemetrySetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = null;

            switch (part)
            {
                case 1:
                    txBuffer = MsgSaveMqTelemID.GetBytes(setup, _stats, _data);
                    break;
                case 2:
                    txBuffer = MsgSaveMqTelemPwd.GetBytes(setup, _stats, _data);
                    break;
                case 3:
                    txBuffer = MsgSaveMqTelemGen.GetBytes(setup, _stats, _data);
                    break;
                // Out-of-range parts send nothing and report nothing.
                default:
                    return;
            }

            OnSenderPacket(txBuffer);
        }


        /// <summary>
        /// The part argument is ignored; every call builds the same critical setup packet.
        /// </summary>
        public void Write(IControlCriticalSetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = MsgSaveControlCriticalSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Modes V01 through V04 all map to MsgSaveControlChargeSetup_01. Only modes outside that
        /// set use the plain builder, so the cut-off lies higher here than for the other setups.
        /// </summary>
        public void Write(IControlChargeSetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = null;

            switch (_stats.ProxyTxMode)
            {
                case ProxyTxModes.V04:
                case ProxyTxModes.V03:
                case ProxyTxModes.V02:
                case ProxyTxModes.V01:
                    txBuffer = MsgSaveControlChargeSetup_01.GetBytes(setup, _stats, _data);
                    break;
                default:
                    txBuffer = MsgSaveControlChargeSetup.GetBytes(setup, _stats, _data);
                    break;
            }
                

            OnSenderPacket(txBuffer);
        }

        public void Write(IControlChargeSetupSchema setup)
        {
            Write(setup, 1);
        }

        /// <summary>
        /// There is one discharge builder for every mode, and the part argument does not change the
        /// packet.
        /// </summary>
        public void Write(IControlDischargeSetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = MsgSaveControlDischargeSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Write(IControlDischargeSetupSchema setup)
        {
            Write(setup, 1);
        }

        /// <summary>
        /// V01 and V02 select the _01 variant, and any other mode uses MsgSaveControlThermalSetup.
        /// </summary>
        public void Write(IControlThermalSetupSchema setup)
        {
            Byte[] txBuffer = null;

            switch (_stats.ProxyTxMode)
            {
                case ProxyTxModes.V02:
                case ProxyTxModes.V01:
                    txBuffer = MsgSaveControlThermalSetup_01.GetBytes(setup, _stats, _data);
                    break;
                default:
                    txBuffer = MsgSaveControlThermalSetup.GetBytes(setup, _stats, _data);
                    break;
            }

            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// V01 through V03 select the _01 variant. For example, V03 uses _01 here but the plain
        /// thermal builder above, so each setup kind has its own mode threshold.
        /// </summary>
        public void Write(IControlRemoteSetupSchema setup, UInt16 part)
        {
            Byte[] txBuffer = null;

            switch (_stats.ProxyTxMode)
            {
                case ProxyTxModes.V03:
                case ProxyTxModes.V02:
                case ProxyTxModes.V01:
                    txBuffer = MsgSaveControlRemoteSetup_01.GetBytes(setup, _stats, _data);
                    break;
                default:
                    txBuffer = MsgSaveControlRemoteSetup.GetBytes(setup, _stats, _data);
                    break;
            }


            OnSenderPacket(txBuffer);
        }


        public void Write(IControlStripCycleSetupSchema setup )
        {
            Byte[] txBuffer = MsgSaveControlStripCycleSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Part 1 sends the A half and part 2 the B half. Each case has its own braces so that
        /// txBuffer can be declared twice. Any other part sends nothing.
        /// </summary>
        public void Write(IControlSchedulerSetupSchema setup, UInt16 part)
        {
            switch (part)
            {
                case 1:
                    {
                        Byte[] txBuffer = MsgSaveControlSchedulerASetup.GetBytes(setup, _stats, _data);
                        OnSenderPacket(txBuffer);
                    }
                    break;
                case 2:
                    {
                        Byte[] txBuffer = MsgSaveControlSchedulerBSetup.GetBytes(setup, _stats, _data);
                        OnSenderPacket(txBuffer);
                    }
                    break;
                default:
                    break;
            }

        }

        public void Write(IControlSocLimitSetupSchema setup)
        {
            Byte[] txBuffer = MsgSaveControlSocLimitSetup.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }




        public void Write(IShuntMetricsSchema setup )
        {
        }

        public void Write(ILifetimeMetricsSchema setup, UInt16 part)
        {
        }

        /// <summary>
        /// Sends on every transport, unlike RunTaskFactory, which checks the transport mode.
        /// </summary>
        public void RunTaskTechnician(TechnicianSubTasks condition)
        {
            Byte[] txBuffer = CmdTask_RunTask_Technician.GetBytes(condition, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Reuses the generic fetch path with WifiNearbyList. A transport other than Serial throws
        /// a plain Exception that carries the localized message, and nothing is sent.
        /// </summary>
        public void Fetch_ListWifiAP()
        {
            if (_settings.TransportMode == TransportModes.Serial)
                RequestInfo(CmdRequestTypes.WifiNearbyList);
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// The SSID and password go to the builder unchanged. The transport check runs first, so
        /// with no serial transport the exception is thrown before any bytes are built.
        /// </summary>
        public void Modify_JoinWifiAP(string ssid, string pwd)
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_Modify_JoinWifiAP.GetBytes(ssid, pwd, _stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// Same Serial-only guard as joining: over any other transport the caller gets an exception
        /// instead of a packet.
        /// </summary>
        public void Modify_ForgetWifiAP()
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_Modify_ForgetWifiAP.GetBytes(_stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// Unlike the nearby-list fetch, the radio status request has no transport check.
        /// </summary>
        public void Fetch_WifiRadioStatus()
        {
            RequestInfo(CmdRequestTypes.WifiRadioStatus);
        }

        /// <summary>
        /// Both the current and the new key are passed to the builder. This is allowed only over
        /// Serial.
        /// </summary>
        public void Modify_AuthKey(Int32 AuthKeyOrig, Int32 AuthKeyNew)
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_Modify_AuthKey.GetBytes(AuthKeyOrig, AuthKeyNew, _stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// The cycle count is passed to the builder unchanged; the builder decides how it is
        /// encoded.
        /// </summary>
        public void Modify_SocCycles(UInt16 SocCycles)
        {
            Byte[] txBuffer = CmdTask_Modify_SocCycles.GetBytes(SocCycles, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// The Decimal state-of-charge value reaches the builder as is, and any scaling happens
        /// inside the builder.
        /// </summary>
        public void Modify_ToSocCapacity(Decimal SoC)
        {
            Byte[] txBuffer = CmdTask_Modify_ToSocCapacity.GetBytes(SoC, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// No transport check, unlike Modify_AuthKey: the mode change is built and sent on any
        /// transport.
        /// </summary>
        public void Modify_AuthMode(Int32 AuthKey, SysAuthModes AuthMode )
        {
            Byte[] txBuffer = CmdTask_Modify_AuthMode.GetBytes(AuthKey, AuthMode, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Modify_SystemTimeSync()
        {
            Byte[] txBuffer = CmdTask_Modify_SystemTimeSync.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Enabling MQTT sends on any transport, while Modify_MqttDisable below is allowed only
        /// over Serial.
        /// </summary>
        public void Modify_MqttEnable()
        {
            Byte[] txBuffer = CmdTask_Modify_MqttEnable.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }
        
        /// <summary>
        /// A transport other than Serial throws, so this command cannot be sent over any other
        /// transport.
        /// </summary>
        public void Modify_MqttDisable()
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_Modify_MqttDisable.GetBytes(_stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        public void Modify_MqttFullCache()
        {
            Byte[] txBuffer = CmdTask_Modify_MqttFullCache.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        #endregion


        #region Tasks 
        /// <summary>
        /// Commands in this region have no transport checks. Each one builds a single packet from
        /// _stats and _data plus any arguments, and raises it.
        /// </summary>
        public void Start_WifiProg()
        {
            Byte[] txBuffer = CmdTask_Start_WifiProg.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Start_HttpProg(String url)
        {
            Byte[] txBuffer = CmdTask_Start_HttpProg.GetBytes(url, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// The Int16 interval is forwarded without a range check, so a zero or negative value
        /// reaches the builder as given.
        /// </summary>
        public void Start_ActiveBroadcast( Int16 Interval)
        {
            Byte[] txBuffer = CmdTask_Start_ActiveBroadcast.GetBytes(Interval, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Reset_DeviceToDefault()
        {
            Byte[] txBuffer = CmdTask_Reset_DeviceToDefault.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Reboot_Device()
        {
            Byte[] txBuffer = CmdTask_Reboot_Device.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void TripWatchDog()
        {
            Byte[] txBuffer = CmdTask_Trip_WatchDog.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }
        public void Reset_LifetimeCounters()
        {
            Byte[] txBuffer = CmdTask_Reset_LifetimeCounters.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }
        public void Reset_DailySession()
        {
            Byte[] txBuffer = CmdTask_Reset_DailySession.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Append_DailySession()
        {
            Byte[] txBuffer = CmdTask_AppendDailySession.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Append_QuickSession()
        {
            Byte[] txBuffer = CmdTask_AppendQuickSession.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }
        
        public void Modify_WizardRecentTime()
        {
            Byte[] txBuffer = CmdTask_Modify_WizardRecentTime.GetBytes(_stats, _data);
            OnSenderPacket(txBuffer);
        }
        
        /// <summary>
        /// recordID picks which stored daily session record is fetched. The reply is handled
        /// outside this class.
        /// </summary>
        public void Fetch_DailySessionHistory(UInt32 recordID)
        {
            Byte[] txBuffer = CmdTask_Fetch_DailySessionHist.GetBytes(recordID, _stats, _data);
            OnSenderPacket(txBuffer);
        }
        
        /// <summary>
        /// Same as the daily history fetch, but for the quick session store.
        /// </summary>
        public void Fetch_QuickSessionHistory(UInt32 recordID)
        {
            Byte[] txBuffer = CmdTask_Fetch_QuickSessionHist.GetBytes(recordID, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// nodeID picks the cell monitor unit. No range is enforced here.
        /// </summary>
        public void Fetch_CmuCombinedSum(UInt16 nodeID)
        {
            Byte[] txBuffer = CmdTask_Fetch_CmuCombinedSum.GetBytes(nodeID, _stats, _data);
            OnSenderPacket(txBuffer);
        }


        /// <summary>
        /// The bypass PWM override and its duration in milliseconds are forwarded unchanged, along
        /// with the node.
        /// </summary>
        public void Modify_CellMonBypass(UInt16 nodeID, UInt16 override_BypassPWM, Int32 override_Timems)
        {
            Byte[] txBuffer = CmdTask_Modify_CellMonBypass.GetBytes(nodeID, override_BypassPWM, override_Timems, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// ledCtrl and the duration go to the builder without checks.
        /// </summary>
        public void Modify_CellMonLED(UInt16 nodeID, UInt16 ledCtrl, Int32 override_Timems)
        {
            Byte[] txBuffer = CmdTask_Modify_CellMonLED.GetBytes(nodeID, ledCtrl, override_Timems, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// The offset voltage is passed as a Decimal, and its encoding is left to the builder.
        /// </summary>
        public void Modify_CellMonVoltCalStarting(UInt16 nodeID, Decimal override_OffsetV)
        {
            Byte[] txBuffer = CmdTask_Modify_CellMonVoltCalStarting.GetBytes(nodeID, override_OffsetV, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Modify_BypassTestOutcome(BypassTestOutcomes bypassOutcome)
        {
            Byte[] txBuffer = CmdTask_Modify_BypassTestOutcome.GetBytes(bypassOutcome, _stats, _data);
            OnSenderPacket(txBuffer);
        }


        /// <summary>
        /// The CAN identifier, data word, length and extended-frame flag are forwarded as given. No
        /// check ties len to msgdata here.
        /// </summary>
        public void Modify_PostCanbusAdhocMsg(UInt32 id, UInt64 msgdata, UInt16 len, Boolean ext)
        {
            Byte[] txBuffer = CmdTask_Modify_PostCanbusAdhocMsg.GetBytes(id, msgdata, len, ext, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        public void Modify_PostCanbusCmd(UInt32 option1, UInt32 option2)
        {
            Byte[] txBuffer = CmdTask_Modify_PostCanbusCmd.GetBytes(option1, option2, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Changes the Wi-Fi poller mode on the device with one command packet.
        /// </summary>
        public void Modify_WifiTxMode(WifiPollerModes pollMode)
        {
            Byte[] txBuffer = CmdTask_Modify_WifiTxMode.GetBytes(pollMode, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// A Write overload that builds a command-task packet instead of a save-setup message.
        /// </summary>
        public void Write(ISimulatorAdjustSchema setup)
        {
            Byte[] txBuffer = CmdTask_Modify_SimulatorAdjust.GetBytes(setup, _stats, _data);
            OnSenderPacket(txBuffer);
        }


        /// <summary>
        /// Sends the mode change once without waiting; the WaitConfirm variant below retries until
        /// _data reflects the mode.
        /// </summary>
        public void Modify_CellGroupPollMode(CmuPollerModes pollMode)
        {
            Byte[] txBuffer = CmdTask_Modify_CellGroupPollMode.GetBytes(pollMode, _stats, _data);
            OnSenderPacket(txBuffer);
        }

        /// <summary>
        /// Makes at most five attempts. Each attempt stops early if _data already reports the
        /// wanted mode; otherwise it sends the mode, waits 100 ms, requests the cell group status
        /// and waits another 100 ms. The worst case blocks the caller for about 1000 ms (5 × 200
        /// ms) and then returns without an error, even if the mode was never confirmed.
        /// </summary>
        public void Modify_CellGroupPollModeWaitConfirm(CmuPollerModes pollMode)
        {
            for( Int32 i=0; i<5; i++ )
            {
                // Checked before sending, so a mode that is already set costs no packets and no
                // delay.
                if (_data.CellGroupStatus.PollerMode == pollMode)
                    break;

                //Set the mode
                Modify_CellGroupPollMode(pollMode);

                // Gives the device time to apply the mode before its status is requested.
                System.Threading.Thread.Sleep(100);

                //Wait a little...
                RequestInfo(CommandTypes.InfoCellGroupStatus);

                // Gives the status reply time to update _data before the next loop check reads it.
                System.Threading.Thread.Sleep(100);
            }
        }

        #endregion


        /// <summary>
        /// Maps a high-level info kind onto the device's fetch queries. Several kinds share one
        /// query: InfoShuntStatus1, InfoExpansionStatus and InfoLiveCellStats all send
        /// StatusFastInfo, and the critical, charge, discharge, thermal and SoC limit status kinds
        /// all send ControlLogicStatusInfo.
        /// </summary>
        public void RequestInfo(CommandTypes info)
        {
            switch (info)
            {
                case CommandTypes.InfoSystemStatus:
                    RequestInfo(CmdRequestTypes.StatusCommsInfo);
                    break;

                case CommandTypes.InfoSystemSetup:
                    RequestInfo(CmdRequestTypes.SystemSetupInfo);
                    break;

                case CommandTypes.InfoCellGroupSetup:
                    RequestInfo(CmdRequestTypes.CellGroupSetupInfo);
                    break;

                // The status fetch that Modify_CellGroupPollModeWaitConfirm relies on to see the
                // reported poller mode.
                case CommandTypes.InfoCellGroupStatus:
                    RequestInfo(CmdRequestTypes.StatusRapidInfo);
                    break;

                case CommandTypes.InfoShuntSetup:
                    RequestInfo(CmdRequestTypes.ShuntSetupInfo);
                    break;

                case CommandTypes.InfoShuntMetrics:
                    RequestInfo(CmdRequestTypes.ShuntMetric);
                    break;

                case CommandTypes.InfoShuntStatus1:
                    RequestInfo(CmdRequestTypes.StatusFastInfo);
                    break;

                case CommandTypes.InfoShuntStatus2:
                    RequestInfo(CmdRequestTypes.StatusSlowInfo);
                    break;

                case CommandTypes.InfoExpansionSetup:
                    RequestInfo(CmdRequestTypes.ExpansionSetupInfo);
                    break;

                case CommandTypes.InfoExpansionStatus:
                    RequestInfo(CmdRequestTypes.StatusFastInfo);
                    break;

                case CommandTypes.InfoCommsChSetup:
                    RequestInfo(CmdRequestTypes.CommsChSetupInfo);
                    break;

                case CommandTypes.InfoCriticalSetup:
                    RequestInfo(CmdRequestTypes.CriticalSetupInfo);
                    break;

                case CommandTypes.InfoCriticalStatus:
                    RequestInfo(CmdRequestTypes.ControlLogicStatusInfo);
                    break;

                case CommandTypes.InfoChargeSetup:
                    RequestInfo(CmdRequestTypes.ChargeSetupInfo);
                    break;

                case CommandTypes.InfoChargeStatus:
                    RequestInfo(CmdRequestTypes.ControlLogicStatusInfo);
                    break;

                case CommandTypes.InfoDischargeSetup:
                    RequestInfo(CmdRequestTypes.DischgSetupInfo);
                    break;

                case CommandTypes.InfoDischargeStatus:
                    RequestInfo(CmdRequestTypes.ControlLogicStatusInfo);
                    break;

                case CommandTypes.InfoThermalSetup:
                    RequestInfo(CmdRequestTypes.ThermalSetupInfo);
                    break;

                case CommandTypes.InfoThermalStatus:
                    RequestInfo(CmdRequestTypes.ControlLogicStatusInfo);
                    break;

                case CommandTypes.InfoRemoteSetup:
                    RequestInfo(CmdRequestTypes.RemoteSetupInfo);
                    break;

                case CommandTypes.InfoRemoteStatus:
                    RequestInfo(CmdRequestTypes.RemoteStatusInfo);
                    break;

                case CommandTypes.InfoStripCycleSetup:
                    RequestInfo(CmdRequestTypes.StripCycleSetupInfo);
                    break;

                case CommandTypes.InfoLifetimeMetrics:
                    RequestInfo(CmdRequestTypes.LifetimeMetricA);
                    break;

                case CommandTypes.InfoLiveCellStats:
                    RequestInfo(CmdRequestTypes.StatusFastInfo);
                    break;

                case CommandTypes.InfoDailySession:
                    RequestInfo(CmdRequestTypes.DailySessionInfo);
                    break;

                case CommandTypes.InfoNodeStatus:
                    RequestInfo(CmdRequestTypes.CellsStatusInfo);
                    break;

                case CommandTypes.InfoNodeFull:
                    RequestInfo(CmdRequestTypes.CellsFullInfo);
                    break;

                case CommandTypes.InfoSoCLimitSetup:
                    RequestInfo(CmdRequestTypes.SocLimitSetupInfo);
                    break;

                case CommandTypes.InfoSoCLimitStatus:
                    RequestInfo(CmdRequestTypes.ControlLogicStatusInfo);
                    break;

                // The only kind that sends two packets, A then B, which matches the two parts of
                // the scheduler setup write.
                case CommandTypes.InfoSchedulerSetup:
                    RequestInfo(CmdRequestTypes.SchedulerASetupInfo);
                    RequestInfo(CmdRequestTypes.SchedulerBSetupInfo);
                    break;

                case CommandTypes.InfoTimeSyncSetup:
                    RequestInfo(CmdRequestTypes.TimeSyncSetupInfo);
                    break;

                // Unmapped CommandTypes values return silently with no packet.
                default:
                    break;
            }
        }

        /// <summary>
        /// Every fetch, whether direct or mapped from CommandTypes, passes through here. It has no
        /// transport check.
        /// </summary>
        public void RequestInfo(CmdRequestTypes query)
        {
            Byte[] txBuffer = CmdTask_FetchInfo.GetBytes(query, _stats, _data);
            OnSenderPacket(txBuffer);
        }


        #region Factory Methods
        /// <summary>
        /// The hardware version and serial number go to the builder only over Serial; any other
        /// transport throws before anything is built.
        /// </summary>
        public void Modify_SystemManufacturing(UInt16 HardwareVers, UInt32 SerialNo)
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_Modify_SystemManufacturing.GetBytes(HardwareVers, SerialNo, _stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// The preset number is forwarded unchanged, and only over Serial.
        /// </summary>
        public void Modify_SystemDataPreset(UInt16 preset)
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_Modify_SystemDataPreset.GetBytes(preset, _stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// The only guard that accepts two transports: Serial or Wifi may send, and any other
        /// TransportMode throws.
        /// </summary>
        public void RunTaskFactory(FactorySubTasks condition)
        {
            if( _settings.TransportMode == TransportModes.Serial || 
                _settings.TransportMode == TransportModes.Wifi)
            {
                Byte[] txBuffer = CmdTask_RunTask_Factory.GetBytes(condition, _stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// Allowed only over Serial; other transports throw instead of sending the delete-all
        /// command.
        /// </summary>
        public void DeleteAll_DailySession()
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_DeleteAll_DailySession.GetBytes(_stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }

        /// <summary>
        /// Same Serial-only rule as deleting the daily sessions.
        /// </summary>
        public void DeleteAll_QuickSession()
        {
            if (_settings.TransportMode == TransportModes.Serial)
            {
                Byte[] txBuffer = CmdTask_DeleteAll_QuickSession.GetBytes(_stats, _data);
                OnSenderPacket(txBuffer);
            }
            else
                throw new Exception(Garlelio.Localization.AppResources.Lbl_MessageOnlyViaUsbConnection);
        }


        #endregion

        public void Dispose()
        {
        }

    }
}
