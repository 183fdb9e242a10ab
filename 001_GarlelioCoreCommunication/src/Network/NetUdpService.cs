using Garlelio.Core.Communication.Network.Interfaces;
using Garlelio.Core.Communication.Poller;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.RX;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Net;
using System.Net.Sockets;
using MsgTypes = Garlelio.Core.ToolkitBase.Data.Payload.MsgTypes;

namespace Garlelio.Core.Communication.Network
{
    public class NetUdpService : INetUdpService, IDisposable
    {
        private readonly ISlipProcessor _slipProcessor;
        private readonly IConnectionMsgHeader _stats;
        private readonly IDataCache _data;
        private readonly IWatchMonToolkitSettings _settings;
        private readonly ISenderProxy _cmdTx;
        private const int UMONHUB_UDP_PORT = 18542;
        private const int UDP_TX_PORT = 18547;
        private readonly INetSlipTxPoller cmdScheduler;

        private DateTime timeTx_PollPing = DateTime.MinValue;

        private IPAddress RxAddress { get; set; }

        public NetUdpMessageReceivedDelegate MessageReceived { get; set; }

        public ushort SystemID => _settings?.SystemID ?? 0;

        private NetUdpTransport Engine { get; set; }

        public bool ConnectViaNetwork => _settings?.TransportMode == TransportModes.Udp;

        public NetUdpService(IDataCache data, ISlipProcessor slipProcessor, IConnectionMsgHeader stats, IWatchMonToolkitSettings settings, ISenderProxy cmdTx)
        {
            _slipProcessor = slipProcessor;
            _stats = stats;
            _data = data;
            _settings = settings;
            _cmdTx = cmdTx;

            Engine = new NetUdpTransport();
            Engine.rxPort = UMONHUB_UDP_PORT;
            Engine.LocalAddress = IPAddress.Any;
            Engine.RemoteAddress = IPAddress.Broadcast;
            Engine.BroadcastLoopback = false;

            Engine.ReceivePacket += Engine_ReceivePacket;
        }

        public void Init()
        {
            InitializeEngine();
        }

        public void Watchdog()
        {
            //monitor 
            if (_stats.IsOpen)
            {
                // If nothing has been received for more than 10 s, the link is treated as lost.
                // The wake-up state is cleared so that the ping logic starts over once the link
                // returns.
                if (DateTime.Now.Subtract(_stats.RxDate).TotalSeconds > 10)
                {
                    _stats.IsOpen = false;
                    _stats.Connected = false;

                    IsMasterWakeup = false;
                    timeTx_PollPing = DateTime.MinValue;

                    _data.SystemStatus.MqttIsActiveBroadcast = false;
                    _data.SystemStatus.MqttDeviceRxOnline = false;

                    MessageReceived?.Invoke(MsgUpdateStatus.ConnectionStats, null);
                }
            }

            // The ping task runs on every watchdog tick, including right after a timeout. It sends
            // only while the link is still marked connected.
            Process_PingTask();
        }

        public void TransmitSlip(byte[] buffer)
        {
            byte[] payload = _slipProcessor.Encode(buffer);

            Transmit(payload);
        }

        public void TransmitSlipFooter(byte[] buffer)
        {
            int len = buffer.Length;

            // The last three bytes of the caller's buffer are reserved. The auth token is written
            // at len-3 first and the checksum at len-1 after it, so the checksum can cover the
            // token. The buffer is modified in place and must be at least 3 bytes long.
            MsgConverter.MergeAuthToken(buffer, len - 3, _data);
            MsgConverter.MergeChecksum(buffer, len - 1);

            byte[] payload = _slipProcessor.Encode(buffer);

            Transmit(payload);
        }

        private void Transmit(byte[] payload)
        {
            _stats.Increment_TxCmd();
            _stats.Increment_TxTrafficLen(payload.Length);

            UdpClient socket = null;
            try
            {
                IPEndPoint endpoint;
                // Until a discovery packet from the configured system supplies an address,
                // commands are broadcast.
                if (RxAddress == null)
                {
                    endpoint = new IPEndPoint(IPAddress.Broadcast, UDP_TX_PORT);
                }
                else
                {
                    endpoint = new IPEndPoint(RxAddress, UDP_TX_PORT);
                }

                // A new socket is used for each send and closed in finally. Send failures are
                // discarded, so a lost command is only visible through the counters, which were
                // incremented before the send was attempted.
                socket = new UdpClient();
                socket.ExclusiveAddressUse = false;
                socket.Send(payload, payload.Length, endpoint);
            }
            catch (Exception)
            {}
            finally
            {
                if (socket != null)
                {
                    Socket skt = socket.Client;
                    if (skt != null)
                    {
                        socket.Close();
                    }
                }
                socket = null;
            }
        }

        public void Dispose()
        {
            try
            {
                if (cmdScheduler != null)
                {
                    cmdScheduler.Stop();
                    cmdScheduler.Dispose();

                }
            }
            catch (Exception) { }

            try
            {
                if (Engine != null)
                {
                    Engine.ReceivePacket -= Engine_ReceivePacket;
                    Engine.Dispose();
                    Engine = null;
                }
            }
            catch { }
        }

        #region Udp

        private void Engine_ReceivePacket(byte[] rxbytes, IPAddress address)
        {
            try
            {
                if (rxbytes == null)
                {
                    throw new ArgumentNullException();
                }
                if (rxbytes.Length > 8)
                {
                    // Frames must start with 0x3a. Anything else is dropped silently without
                    // touching the counters.
                    if (rxbytes[0] != 0x3a)
                    {
                        return;
                    }

                    // The buffer is passed by ref, so the helper may replace it. Every later parse
                    // and offset read uses the array it leaves behind, not the one that was
                    // received.
                    MsgTypes messageType = MsgTypeHelper.Convert(ref rxbytes);

                    DiscoSystemSchema discoSystem = null;

                    // Discovery and setup packets update the remembered address from any sender
                    // before the system ID filter below. This is how the controller is found while
                    // the transport is still broadcasting.
                    switch (messageType)
                    {
                        case MsgTypes.SystemDisco:
                            discoSystem = MsgSystemDisco.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemDisco_01:
                            discoSystem = MsgSystemDisco_01.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetup:
                            discoSystem = MsgSystemSetup.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetup_01:
                            discoSystem = MsgSystemSetup_01.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetup_02:
                            discoSystem = MsgSystemSetup_02.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetup_03:
                            discoSystem = MsgSystemSetup_03.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetup_04:
                            discoSystem = MsgSystemSetup_04.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetup_05:
                            discoSystem = MsgSystemSetup_05.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.DiscoDevice_01:
                            discoSystem = MsgDeviceDisco_01.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.DiscoDevice_02:
                            discoSystem = MsgDeviceDisco_02.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.DiscoDevice_03:
                            discoSystem = MsgDeviceDisco_03.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        default:
                            break;
                    }

                    // The system ID is read from bytes 4-5 and the sequence number from bytes 1-2,
                    // both little-endian on the usual platforms. The length check above guarantees
                    // that at least 9 bytes exist, so these reads cannot run past the end.
                    ushort txSystemID = BitConverter.ToUInt16(rxbytes, 4);                  

                    // Status data is accepted only in UDP mode, only from the configured system,
                    // and only while reception is enabled. Packets from other systems still reach
                    // the discovery handling above.
                    if (ConnectViaNetwork && txSystemID == SystemID && _stats.EnableRx)
                    {
                        // Marking the link open on every accepted packet is what feeds the
                        // watchdog. Without it the 10 s timeout would close the connection.
                        _stats.IsOpen = true;

                        ushort txSeq = BitConverter.ToUInt16(rxbytes, 1);

                        DataParser.UpdatePayloadRxTimestamp(_data, txSeq);

                        switch (messageType)
                        {
                            #region Status

                            case MsgTypes.CellNodeBypass:
                                MsgCellNodeBypass.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DataStats ,null);

                                break;

                            case MsgTypes.CellNodeBypass_01:
                                MsgCellNodeBypass_01.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DataStats, null);

                                break;

                            case MsgTypes.CellNodeStatus:
                                MsgCellNodeStatus.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellStatus, null);

                                break;

                            case MsgTypes.CellNodeStatus_01:
                                MsgCellNodeStatus_01.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellStatus, null);

                                break;

                            case MsgTypes.CellNodeComms:
                                MsgCellNodeComms.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CommsStats, null);

                                break;

                            case MsgTypes.CellNodeParam:
                                MsgCellNodeParam.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DataInfo, null);

                                break;

                            case MsgTypes.CellNodeFull:
                                MsgCellNodeFull.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DataStatsFull, null);

                                break;

                            case MsgTypes.CellNodeFull_01:
                                MsgCellNodeFull_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusRapid:
                                MsgStatusRapid.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.RealtimeStatus, null);

                                break;

                            case MsgTypes.StatusRapid_01:
                                MsgStatusRapid_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusRapid_02:
                                MsgStatusRapid_02.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.RealtimeStatus, null);

                                break;

                            case MsgTypes.StatusFast:
                                MsgStatusFast.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.FastStatus, null);

                                break;

                            case MsgTypes.StatusFast_01:
                                MsgStatusFast_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusFast_02:
                                MsgStatusFast_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusFast_03:
                                MsgStatusFast_03.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.FastStatus, null);

                                break;

                            case MsgTypes.StatusSlow:
                                MsgStatusSlow.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusSlow_01:
                                MsgStatusSlow_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusSlow_02:
                                MsgStatusSlow_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.Status_ControlLogic:
                                MsgControlLogicStatus.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.Status_ControlLogic_01:
                                MsgControlLogicStatus_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.Status_ControlLogic_02:
                                MsgControlLogicStatus_02.Parse(rxbytes, _data);

                                break;
                            case MsgTypes.StatusComms:
                                MsgStatusComms.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusComms_01:
                                MsgStatusComms_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusComms_02:
                                MsgStatusComms_02.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusLiveDisplay:
                                MsgStatusLiveDisplay.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DisplayStatus, MsgStatusLiveDisplay.ParseBuffer(rxbytes, _data));

                                break;

                            case MsgTypes.StatusLiveDisplay_01:
                                MsgStatusLiveDisplay_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusLiveDisplay_02:
                                MsgStatusLiveDisplay_02.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DisplayStatus, MsgStatusLiveDisplay_02.ParseBuffer(rxbytes, _data));

                                break;

                            case MsgTypes.StatusLiveDisplay_03:
                                MsgStatusLiveDisplay_03.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.DisplayStatus, MsgStatusLiveDisplay_03.ParseBuffer(rxbytes, _data));

                                break;

                            case MsgTypes.RemoteControlStatus:
                                MsgControlRemoteStatus.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.RemoteStatus, null);

                                break;

                            case MsgTypes.RemoteControlStatus_01:
                                MsgControlRemoteStatus_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetup:
                                MsgSystemSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetup_01:
                                MsgSystemSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetup_02:
                                MsgSystemSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetup_03:
                                MsgSystemSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetup_04:
                                MsgSystemSetup_04.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetup_05:
                                MsgSystemSetup_05.Parse(rxbytes, _data);

                                break;


                            case MsgTypes.CellGroupSetup:
                                MsgCellGroupSetup.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.SetupGroup, null);

                                break;

                            case MsgTypes.CellGroupSetup_01:
                                MsgCellGroupSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetup_02:
                                MsgCellGroupSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetup_03:
                                MsgCellGroupSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetup_04:
                                MsgCellGroupSetup_04.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetup_05:
                                MsgCellGroupSetup_05.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ShuntSetup:
                                MsgShuntSetup.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.SetupShunt, null);

                                break;

                            case MsgTypes.ShuntSetup_01:
                                MsgShuntSetup_01.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.SetupShunt, null);

                                break;

                            case MsgTypes.ShuntSetup_02:
                                MsgShuntSetup_02.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.SetupShunt, null);

                                break;

                            case MsgTypes.ShuntSetup_03:
                                MsgShuntSetup_03.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.SetupShunt, null);

                                break;

                            case MsgTypes.ExpansionSetup:
                                MsgExpansionSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ExpansionSetup_01:
                                MsgExpansionSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ExpansionSetup_02:
                                MsgExpansionSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ExpansionSetup_03:
                                MsgExpansionSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetup:
                                MsgCommsChSetup.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.SetupComms, null);

                                break;

                            case MsgTypes.CommsChSetup_01:
                                MsgCommsChSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetup_02:
                                MsgCommsChSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetup_03:
                                MsgCommsChSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetup_04:
                                MsgCommsChSetup_04.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.TimeSyncSetup:
                                MsgTimeSyncSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlCriticalSetup:
                                MsgControlCriticalSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlCriticalSetup_01:
                                MsgControlCriticalSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlCriticalSetup_02:
                                MsgControlCriticalSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlChargeSetup:
                                MsgControlChargeSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlChargeSetup_01:
                                MsgControlChargeSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlChargeSetup_02:
                                MsgControlChargeSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlDischargeSetup:
                                MsgControlDischargeSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlThermalSetup:
                                MsgControlThermalSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlThermalSetup_01:
                                MsgControlThermalSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlThermalSetup_02:
                                MsgControlThermalSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlRemoteSetup:
                                MsgControlRemoteSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlRemoteSetup_01:
                                MsgControlRemoteSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlRemoteSetup_02:
                                MsgControlRemoteSetup_02.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.ControlSchedulerASetup:
                                MsgControlSchedulerASetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlSchedulerBSetup:
                                MsgControlSchedulerBSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlStripCycleSetup:
                                MsgControlStripCycleSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlSocLimitSetup:
                                MsgControlSocLimitSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqTelemGen:
                                MsgMqTelemGen.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqTelemID:
                                MsgMqTelemID.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqTelemPwd:
                                MsgMqTelemPwd.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropGen:
                                MsgMqttPropGen.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropTopic:
                                MsgMqttPropTopic.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropID:
                                MsgMqttPropID.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropPwd:
                                MsgMqttPropPwd.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropCloudKey:
                                MsgMqttPropCloudKey.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropTiming:
                                MsgMqttPropTiming.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusOpTrace:
                                MsgStatusOpTrace.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.EventLogCritical:
                                MsgEventLogCritical.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.EventLogCharge:
                                MsgEventLogCharge.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.EventLogDischarge:
                                MsgEventLogDischarge.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.RapidStats:
                                MsgRapidStats.Parse(rxbytes, _data);

                                break;

                            // The _01_1 variant is parsed by the same parser as CellGroupSetup_01.
                            case MsgTypes.CellGroupSetup_01_1:
                                MsgCellGroupSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemExtStatus:
                                MsgSystemExtStatus.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlDischargeSetup_01:
                                MsgControlDischargeSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ShuntMetrics:
                                MsgShuntMetrics.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ShuntMetrics_01:
                                MsgShuntMetrics_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetrics_01:
                                MsgLifetimeMetrics_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetrics_02:
                                MsgLifetimeMetrics_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetrics_03:
                                MsgLifetimeMetricsA_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetrics:
                                MsgLifetimeMetricsA.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetricsB:
                                MsgLifetimeMetricsB.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SessionSummaryRealtime:
                                MsgDailySession.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SessionSummaryRealtime_01:
                                MsgDailySession_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SessionSummaryHistory:
                                MsgDailySessionHist.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SessionSummaryQuickHistory:
                                MsgQuickSessionHist.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SessionSummaryQuick:
                                MsgQuickSessionMetrics.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemDisco:
                                MsgSystemDisco.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemDisco_01:
                                MsgSystemDisco_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DiscoDevice_01:
                                MsgDeviceDisco_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DiscoDevice_02:
                                MsgDeviceDisco_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DiscoDevice_03:
                                MsgDeviceDisco_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlFurtherSetup:
                            case MsgTypes.ControlFurtherSetup_01:
                                break;

                            default:
                                // Unrecognised types are reset to 0 so the counters below log them
                                // as unknown. ControlFurtherSetup types are deliberately listed as
                                // known but carry no parsing.
                                messageType = 0;
                                break;

                                #endregion Status
                        }

                        if (messageType == 0)
                        {
                            _stats.Increment_RxUnknown();
                        }
                        else
                        {
                            _stats.Increment_RxStatus();
                        }

                        _stats.Increment_RxTrafficLen(rxbytes.Length);
                    }
                }
                else
                {
                    // Packets of 8 bytes or fewer are counted as receive errors by the catch
                    // below, not as unknown types.
                    throw new ArgumentOutOfRangeException("Packet too short");
                }
            }
            catch (Exception)
            {
                _stats.Increment_RxError();
            }
        }

        private void UpdateIPAddress(DiscoSystemSchema disco, IPAddress address)
        {
            // The discovery record is locked because it lives in the shared cache and may be read
            // on other threads.
            lock (disco.thisLock)
            {
                disco.IpAddress = address.ToString();
            }

            if (ConnectViaNetwork && disco.SystemID == SystemID)
            {
                RxAddress = address;

                _stats.VerifyFwVersMatch(disco.FwVersText);

                // Connected is set only when reception is enabled. System info is requested once
                // per connection, on the first matching discovery.
                if (!_stats.Connected)
                {
                    _stats.Connected = _stats.EnableRx;

                    _cmdTx.RequestInfo(CmdRequestTypes.InfoSystemDisco_13);
                }
            }
        }



        #endregion

        /// <summary>
        /// Counters and link state are reset before the receiver starts, so stale values are never
        /// reported for the new session.
        /// </summary>
        public void Connect()
        {
            _stats.Reset();
            _stats.IsOpen = false;
            _stats.Connected = false;

            if (!Engine.IsOpen)
            {
                Engine.Start();
            }

            cmdTx_Register();
        }

        bool _engineInitialized = false;

        /// <summary>
        /// The engine is opened only once. Later Connect and Close calls only start and stop it.
        /// </summary>
        private void InitializeEngine()
        {
            if (!_engineInitialized)
            {
                Engine.Open();

                _engineInitialized = true;
            }
        }

        public void Close()
        {
            cmdTx_Unregister();

            if (Engine != null && Engine.IsOpen)
            {
                Engine.Stop();
            }
        }

        public void cmdTx_Unregister()
        {
            if (_cmdTx != null)
            {
                _cmdTx.SenderPacket -= TransmitSlip;
            }
        }

        /// <summary>
        /// Unsubscribing first keeps repeated Connect calls from attaching TransmitSlip more than
        /// once.
        /// </summary>
        public void cmdTx_Register()
        {
            // clear if already subscribed
            cmdTx_Unregister();

            // register lister
            _cmdTx.SenderPacket += TransmitSlip;
        }

        #region Ping status message task

        public bool IsMasterWakeup { get; set; }

        private void Process_PingTask()
        {
            if (!HasRecentHeartbeat())
            {
                return;
            }

            //send a request if not received once enabled
            bool pingEventMissing = _data.CommsChSetup.CollectRxTime == DateTime.MinValue;

            //send a request if WiFi is set to active
            bool pingEventActiveWifi = _data.CommsChSetup.WifiBroadcastMode == WifiBroadcastModes.Always;

            if (pingEventMissing || pingEventActiveWifi)
            {
                if (HasPingOverdue())
                {
                    // The interval is at most 360, so the cast to short cannot overflow.
                    short timeout = (short)GetPingInterval();

                    _cmdTx.Start_ActiveBroadcast(timeout);

                    IsMasterWakeup = true;
                    timeTx_PollPing = DateTime.UtcNow;
                }
            }
        }

        private bool HasRecentHeartbeat()
        {
            return (_stats.Connected);
        }

        bool HasPingOverdue()
        {
            if (IsMasterWakeup)
            {
                // MinValue means no wake-up has been sent since the watchdog last reset, so the
                // first call always triggers a send.
                if (timeTx_PollPing == DateTime.MinValue)
                {
                    return true;
                }

                // check if time the @Active sent more than 10s ago
                DateTime devicePingEvent = _data.CellGroupStatus.CollectRxTime;
                // This uses local time because the cache timestamp is compared against
                // DateTime.Now, while the send time further down is kept in UTC. The two clocks
                // must not be mixed when either comparison is changed.
                if (DateTime.Now.Subtract(devicePingEvent).TotalSeconds > 10)
                {
                    return true;
                }

                TimeSpan cmdElapsedTime = DateTime.UtcNow.Subtract(timeTx_PollPing);

                //send wake up command 60 seconds before timeout                
                int timeoutSeconds = GetPingInterval() - 60;

                // compare if current time has passed command send time
                return cmdElapsedTime.TotalSeconds > timeoutSeconds;
            }

            // When the controller already reports active broadcast, no wake-up is needed unless
            // this service started it.
            if (_data.SystemStatus.MqttIsActiveBroadcast)
            {
                return false;
            }

            // monitor is on network, but is not connected, or requires waking up
            // this includes Sleep mode event also
            return true;
        }

        /// <summary>
        /// Returns seconds: 120, 180, 240 or 300 for the fast modes. It is 360 for Normal and any
        /// other value.
        /// </summary>
        internal int GetPingInterval()
        {
            // default to 6 minutes
            int pingInterval = 6 * 60;

            switch (_settings.MqttClientPingMode)
            {
                case MqttClientPingModes.Fast_2m:
                    pingInterval = 6 * 60 / 3;
                    break;

                case MqttClientPingModes.Fast_3m:
                    pingInterval = 6 * 60 / 2;
                    break;

                case MqttClientPingModes.Fast_4m:
                    pingInterval = 6 * 60 * 2 / 3;
                    break;

                case MqttClientPingModes.Fast_5m:
                    pingInterval = 6 * 60 * 5 / 6;
                    break;

                case MqttClientPingModes.Normal_6m:
                    break;

                default:
                    break;
            }
            return pingInterval;
        }
        #endregion
    }
}
