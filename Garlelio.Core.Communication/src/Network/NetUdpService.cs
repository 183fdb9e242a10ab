/*
 * Links the toolkit to a monitoring controller over UDP. Packets raised by the transport's
 * ReceivePacket event are checked, typed and parsed into the shared data cache, and listeners are
 * told through MessageReceived. Commands from the sender proxy's SenderPacket event are
 * SLIP-encoded and sent on a fresh socket to the discovered or configured address. Discovery
 * packets supply the controller's address and mark the link connected, and accepted status packets
 * keep it open. Each Watchdog call closes the link after 10 s of silence and runs the wake-up
 * ping. The expected order is Init to open the transport once, Connect to reset counters, start it
 * and subscribe to the proxy, Close to unsubscribe and stop, and Dispose to detach and release the
 * transport.
 */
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
    /// <summary>
    /// Has no receive loop of its own: the transport raises ReceivePacket. Link state lives in the
    /// shared stats object (IsOpen, Connected, EnableRx, RxDate), so other components see the same
    /// state this class sets.
    /// </summary>
    public class NetUdpService : INetUdpService, IDisposable
    {
        /// <summary>
        /// Only Encode is used here, so received packets go to the parsers without any SLIP
        /// decoding in this class.
        /// </summary>
        private readonly ISlipProcessor _slipProcessor;
        /// <summary>
        /// Serves as both the counter sink and the link-state holder. Watchdog reads IsOpen and
        /// RxDate, the receive path sets IsOpen, and UpdateIPAddress sets Connected.
        /// </summary>
        private readonly IConnectionMsgHeader _stats;
        /// <summary>
        /// The shared cache that every parser writes into and that the ping logic reads back
        /// through CommsChSetup, CellGroupStatus and SystemStatus.
        /// </summary>
        private readonly IDataCache _data;
        /// <summary>
        /// Read on every access through the properties below. The one exception is the remote
        /// address handed to the transport in the constructor, which is captured once.
        /// </summary>
        private readonly IWatchMonToolkitSettings _settings;
        /// <summary>
        /// The command source. Its SenderPacket event is wired to TransmitSlip while connected, and
        /// it is also called directly to request info and to start active broadcast.
        /// </summary>
        private readonly ISenderProxy _cmdTx;
        /// <summary>
        /// The local port the transport listens on. Commands go out to the different port in
        /// UDP_TX_PORT.
        /// </summary>
        private const int UMONHUB_UDP_PORT = 18542;
        /// <summary>
        /// The destination port for every command. The source port is whatever local port the fresh
        /// UdpClient in Transmit is given.
        /// </summary>
        private const int UDP_TX_PORT = 18547;
        private readonly INetSlipTxPoller cmdScheduler;

        /// <summary>
        /// Time of the last wake-up command, in UTC. MinValue means none has been sent since
        /// construction or since the last watchdog timeout, and HasPingOverdue treats that as due
        /// at once.
        /// </summary>
        private DateTime timeTx_PollPing = DateTime.MinValue;

        /// <summary>
        /// The configured system's address, taken from the source of its discovery packets. It is
        /// null until the first match, and Transmit prefers it to DeviceAddress. Nothing in this
        /// class resets it, so it survives Close and Connect.
        /// </summary>
        private IPAddress RxAddress { get; set; }

        private IPAddress DeviceAddress => IPAddress.TryParse(_settings?.DeviceAddress, out var address) ? address : IPAddress.Broadcast;

        /// <summary>
        /// Invoked synchronously on whatever thread raises ReceivePacket or calls Watchdog. It
        /// carries a status kind and an optional parsed buffer, which is null for most kinds.
        /// </summary>
        public NetUdpMessageReceivedDelegate MessageReceived { get; set; }

        /// <summary>
        /// Zero when settings are missing. It is compared with bytes 4-5 of each packet and with
        /// each discovery record's SystemID.
        /// </summary>
        public ushort SystemID => _settings?.SystemID ?? 0;

        /// <summary>
        /// Null after Dispose.
        /// </summary>
        private NetUdpTransport Engine { get; set; }

        /// <summary>
        /// False when settings are null and for any mode other than Wifi. While false, packets
        /// still update discovery records but never open the link or reach the status parsers.
        /// </summary>
        public bool ConnectViaNetwork => _settings?.TransportMode == TransportModes.Wifi;

        /// <summary>
        /// Only wires up the transport. The handler is attached here, before Init opens the
        /// transport and Connect starts it.
        /// </summary>
        public NetUdpService(IDataCache data, ISlipProcessor slipProcessor, IConnectionMsgHeader stats, IWatchMonToolkitSettings settings, ISenderProxy cmdTx)
        {
            _slipProcessor = slipProcessor;
            _stats = stats;
            _data = data;
            _settings = settings;
            _cmdTx = cmdTx;

            Engine = new NetUdpTransport();
            // The transport listens on the controller's port. Accepted packets are then matched by
            // system ID rather than by sender address.
            Engine.rxPort = UMONHUB_UDP_PORT;
            Engine.LocalAddress = IPAddress.Any;
            // Read once here. A later change to the configured address reaches Transmit through
            // DeviceAddress, but not the transport.
            Engine.RemoteAddress = DeviceAddress;
            Engine.BroadcastLoopback = false;

            Engine.ReceivePacket += Engine_ReceivePacket;
        }

        /// <summary>
        /// Opens the transport through InitializeEngine. Calls after the first one do nothing.
        /// </summary>
        public void Init()
        {
            InitializeEngine();
        }

        /// <summary>
        /// Checks for receive silence, then runs the wake-up logic. The timeout is measured from
        /// _stats.RxDate, which this class reads but never writes.
        /// </summary>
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

                    // Clearing both MQTT flags means HasPingOverdue no longer sees a stale active
                    // broadcast, so it will ask for a wake-up once the link is connected again.
                    _data.SystemStatus.MqttIsActiveBroadcast = false;
                    _data.SystemStatus.MqttDeviceRxOnline = false;

                    // Listeners get DeviceLink with no payload and read the new state from the
                    // stats object.
                    MessageReceived?.Invoke(MsgUpdateStatus.DeviceLink, null);
                }
            }

            // The ping task runs on every watchdog tick, including right after a timeout. It sends
            // only while the link is still marked connected.
            Process_PingTask();
        }

        /// <summary>
        /// Handles the proxy's SenderPacket event while registered. The command bytes are
        /// SLIP-encoded as they are, with no token or checksum added.
        /// </summary>
        public void TransmitSlip(byte[] buffer)
        {
            byte[] payload = _slipProcessor.Encode(buffer);

            Transmit(payload);
        }

        /// <summary>
        /// Meant for callers that leave room for a footer. Unlike TransmitSlip, it changes the
        /// caller's array. For a 10-byte buffer the token goes in at index 7 and the checksum at
        /// index 9, then all 10 bytes are encoded.
        /// </summary>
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

        /// <summary>
        /// The shared send path for both public transmit methods. It never throws to the caller.
        /// </summary>
        private void Transmit(byte[] payload)
        {
            // Counted once per attempt using the encoded length, so TxTrafficLen includes the SLIP
            // framing bytes.
            _stats.Increment_TxCmd();
            _stats.Increment_TxTrafficLen(payload.Length);

            UdpClient socket = null;
            try
            {
                IPEndPoint endpoint;
                // Until a discovery packet from the configured system supplies an address,
                // commands go to the configured device address (broadcast by default).
                if (RxAddress == null)
                {
                    endpoint = new IPEndPoint(DeviceAddress, UDP_TX_PORT);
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
                // Close runs only when the client still holds a socket. The local is cleared
                // either way.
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

        /// <summary>
        /// Stops and releases the scheduler and the transport, each in its own try, so a failure in
        /// one still lets the other be released. Unlike Close, it does not unsubscribe TransmitSlip
        /// from the proxy.
        /// </summary>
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
                    // Detaching before Dispose stops the transport from calling back into this
                    // service while it is being torn down.
                    Engine.ReceivePacket -= Engine_ReceivePacket;
                    Engine.Dispose();
                    // From here on only Close tolerates the missing transport. Connect and Init
                    // use Engine without a null check.
                    Engine = null;
                }
            }
            catch { }
        }

        #region Udp

        /// <summary>
        /// Runs once for each packet the transport raises. Every failure ends in the single catch
        /// and counts as one receive error, and nothing is rethrown. That covers a null or short
        /// buffer and any exception from a parser.
        /// </summary>
        private void Engine_ReceivePacket(byte[] rxbytes, IPAddress address)
        {
            try
            {
                if (rxbytes == null)
                {
                    // Thrown only to reach the shared catch, which counts it as a receive error.
                    throw new ArgumentNullException();
                }
                // A length of 8 fails this test and is rejected, while a length of 9 passes.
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

                    // Set by whichever discovery branch matches and passed to UpdateIPAddress. It
                    // stays null for every other type and is not read after this switch.
                    DiscoSystemSchema discoSystem = null;

                    // Discovery and setup packets update the remembered address from any sender
                    // before the system ID filter below. This is how the controller is found while
                    // the transport is still broadcasting.
                    switch (messageType)
                    {
                        // Each discovery and setup version has its own parser. Every one of them
                        // hands a DiscoSystemSchema to UpdateIPAddress with the packet's source
                        // address.
                        case MsgTypes.SystemDiscoInfo:
                            discoSystem = MsgSystemDisco.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemDiscoInfo_01:
                            discoSystem = MsgSystemDisco_01.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetupInfo:
                            discoSystem = MsgSystemSetup.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetupInfo_01:
                            discoSystem = MsgSystemSetup_01.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetupInfo_02:
                            discoSystem = MsgSystemSetup_02.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetupInfo_03:
                            discoSystem = MsgSystemSetup_03.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetupInfo_04:
                            discoSystem = MsgSystemSetup_04.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.SystemSetupInfo_05:
                            discoSystem = MsgSystemSetup_05.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.DeviceDiscoInfo_01:
                            discoSystem = MsgDeviceDisco_01.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.DeviceDiscoInfo_02:
                            discoSystem = MsgDeviceDisco_02.ParseDisco(rxbytes, _data);

                            UpdateIPAddress(discoSystem, address);

                            break;
                        case MsgTypes.DeviceDiscoInfo_03:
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

                        // Read only for accepted packets.
                        ushort txSeq = BitConverter.ToUInt16(rxbytes, 1);

                        // Runs before the type switch, so the timestamp is updated even for
                        // unknown types and for packets whose parser later throws.
                        DataParser.UpdatePayloadRxTimestamp(_data, txSeq);

                        // The second dispatch, for accepted packets only. Discovery and setup
                        // types are parsed again here with Parse after ParseDisco ran on them
                        // above, so a matching setup or discovery packet goes through two parsers.
                        switch (messageType)
                        {
                            #region Status

                            // Each case writes into the cache, but only some raise
                            // MessageReceived. Several versions share one notification kind, so a
                            // listener cannot tell which version arrived.
                            case MsgTypes.CellNodeBypassInfo:
                                MsgCellNodeBypass.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellNodeBypassInfo ,null);

                                break;

                            case MsgTypes.CellNodeBypassInfo_01:
                                MsgCellNodeBypass_01.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellNodeBypassInfo, null);

                                break;

                            case MsgTypes.CellNodeStatusInfo:
                                MsgCellNodeStatus.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellNodeStatusInfo, null);

                                break;

                            case MsgTypes.CELLS_STATUS_INFO:
                                MsgCellNodeStatus_01.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellNodeStatusInfo, null);

                                break;

                            case MsgTypes.CellNodeCommsInfo:
                                MsgCellNodeComms.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellNodeCommsInfo, null);

                                break;

                            case MsgTypes.CellNodeParamInfo:
                                MsgCellNodeParam.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellNodeParamInfo, null);

                                break;

                            case MsgTypes.CellsFullInfo:
                                MsgCellNodeFull.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellsFullInfo, null);

                                break;

                            // This version updates the cache but sends no CellsFullInfo
                            // notification, unlike the base version.
                            case MsgTypes.CellsFullInfo_01:
                                MsgCellNodeFull_01.Parse(rxbytes, _data);
                                break;

                            // StatusRapidInfo and _02 notify listeners, while _01 only updates the
                            // cache.
                            case MsgTypes.StatusRapidInfo:
                                MsgStatusRapid.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusRapidInfo, null);

                                break;

                            case MsgTypes.StatusRapidInfo_01:
                                MsgStatusRapid_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusRapidInfo_02:
                                MsgStatusRapid_02.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusRapidInfo, null);

                                break;

                            // For fast status, the base version and _03 notify with
                            // StatusFastInfo, while _01 and _02 do not.
                            case MsgTypes.StatusFastInfo:
                                MsgStatusFast.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusFastInfo, null);

                                break;

                            case MsgTypes.StatusFastInfo_01:
                                MsgStatusFast_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusFastInfo_02:
                                MsgStatusFast_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusFastInfo_03:
                                MsgStatusFast_03.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusFastInfo, null);

                                break;

                            // Slow status, control logic and comms status packets update the cache
                            // without any notification.
                            case MsgTypes.StatusSlowInfo:
                                MsgStatusSlow.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusSlowInfo_01:
                                MsgStatusSlow_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusSlowInfo_02:
                                MsgStatusSlow_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlLogicStatusInfo:
                                MsgControlLogicStatus.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlLogicStatusInfo_01:
                                MsgControlLogicStatus_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ControlLogicStatusInfo_02:
                                MsgControlLogicStatus_02.Parse(rxbytes, _data);

                                break;
                            case MsgTypes.StatusCommsInfo:
                                MsgStatusComms.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusCommsInfo_01:
                                MsgStatusComms_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StatusCommsInfo_02:
                                MsgStatusComms_02.Parse(rxbytes, _data);
                                break;

                            // Live display cases parse twice. Parse fills the cache, and
                            // ParseBuffer builds the object passed to listeners as the second
                            // argument; _01 does only the first.
                            case MsgTypes.StatusLiveDisplayInfo:
                                MsgStatusLiveDisplay.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusLiveDisplayInfo, MsgStatusLiveDisplay.ParseBuffer(rxbytes, _data));

                                break;

                            case MsgTypes.StatusLiveDisplayInfo_01:
                                MsgStatusLiveDisplay_01.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.StatusLiveDisplayInfo_02:
                                MsgStatusLiveDisplay_02.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusLiveDisplayInfo, MsgStatusLiveDisplay_02.ParseBuffer(rxbytes, _data));

                                break;

                            case MsgTypes.StatusLiveDisplayInfo_03:
                                MsgStatusLiveDisplay_03.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.StatusLiveDisplayInfo, MsgStatusLiveDisplay_03.ParseBuffer(rxbytes, _data));

                                break;

                            // Only the base remote status notifies, with ControlRemoteStatus.
                            case MsgTypes.RemoteStatusInfo:
                                MsgControlRemoteStatus.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.ControlRemoteStatus, null);

                                break;

                            case MsgTypes.RemoteStatusInfo_01:
                                MsgControlRemoteStatus_01.Parse(rxbytes, _data);

                                break;

                            // None of the system setup cases notify anyone, so a listener sees
                            // them only through the cache.
                            case MsgTypes.SystemSetupInfo:
                                MsgSystemSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetupInfo_01:
                                MsgSystemSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetupInfo_02:
                                MsgSystemSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetupInfo_03:
                                MsgSystemSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetupInfo_04:
                                MsgSystemSetup_04.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemSetupInfo_05:
                                MsgSystemSetup_05.Parse(rxbytes, _data);

                                break;


                            // Only the base CellGroupSetupInfo notifies listeners. Versions _01 to
                            // _05 update the cache silently.
                            case MsgTypes.CellGroupSetupInfo:
                                MsgCellGroupSetup.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CellGroupSetupInfo, null);

                                break;

                            case MsgTypes.CellGroupSetupInfo_01:
                                MsgCellGroupSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetupInfo_02:
                                MsgCellGroupSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetupInfo_03:
                                MsgCellGroupSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetupInfo_04:
                                MsgCellGroupSetup_04.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CellGroupSetupInfo_05:
                                MsgCellGroupSetup_05.Parse(rxbytes, _data);

                                break;

                            // All four shunt setup versions notify with the same ShuntSetup kind.
                            case MsgTypes.ShuntSetupInfo:
                                MsgShuntSetup.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.ShuntSetup, null);

                                break;

                            case MsgTypes.ShuntSetupInfo_01:
                                MsgShuntSetup_01.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.ShuntSetup, null);

                                break;

                            case MsgTypes.ShuntSetupInfo_02:
                                MsgShuntSetup_02.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.ShuntSetup, null);

                                break;

                            case MsgTypes.ShuntSetupInfo_03:
                                MsgShuntSetup_03.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.ShuntSetup, null);

                                break;

                            case MsgTypes.ExpanSetupInfo:
                                MsgExpansionSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ExpanSetupInfo_01:
                                MsgExpansionSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ExpanSetupInfo_02:
                                MsgExpansionSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ExpanSetupInfo_03:
                                MsgExpansionSetup_03.Parse(rxbytes, _data);

                                break;

                            // Only the base comms channel setup notifies. Versions _01 to _04 are
                            // cache-only.
                            case MsgTypes.CommsChSetupInfo:
                                MsgCommsChSetup.Parse(rxbytes, _data);

                                MessageReceived?.Invoke(MsgUpdateStatus.CommsChSetupInfo, null);

                                break;

                            case MsgTypes.CommsChSetupInfo_01:
                                MsgCommsChSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetupInfo_02:
                                MsgCommsChSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetupInfo_03:
                                MsgCommsChSetup_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CommsChSetupInfo_04:
                                MsgCommsChSetup_04.Parse(rxbytes, _data);

                                break;

                            // The time sync and control setup records from here down to
                            // SocLimitSetupInfo are cache-only updates.
                            case MsgTypes.TimeSyncSetupInfo:
                                MsgTimeSyncSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CriticalSetupInfo:
                                MsgControlCriticalSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CriticalSetupInfo_01:
                                MsgControlCriticalSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CriticalSetupInfo_02:
                                MsgControlCriticalSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ChargeSetupInfo:
                                MsgControlChargeSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ChargeSetupInfo_01:
                                MsgControlChargeSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ChargeSetupInfo_02:
                                MsgControlChargeSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DischgSetupInfo:
                                MsgControlDischargeSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ThermalSetupInfo:
                                MsgControlThermalSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ThermalSetupInfo_01:
                                MsgControlThermalSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ThermalSetupInfo_02:
                                MsgControlThermalSetup_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.RemoteSetupInfo:
                                MsgControlRemoteSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.RemoteSetupInfo_01:
                                MsgControlRemoteSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.RemoteSetupInfo_02:
                                MsgControlRemoteSetup_02.Parse(rxbytes, _data);
                                break;

                            case MsgTypes.SchedulerASetupInfo:
                                MsgControlSchedulerASetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SchedulerBSetupInfo:
                                MsgControlSchedulerBSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.StripCycleSetupInfo:
                                MsgControlStripCycleSetup.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SocLimitSetupInfo:
                                MsgControlSocLimitSetup.Parse(rxbytes, _data);

                                break;

                            // The MQTT telemetry and property records are split over several
                            // packet types, each filling its own part of the cache. None of them
                            // notifies listeners.
                            case MsgTypes.MqTelemSetupInfo_General:
                                MsgMqTelemGen.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqTelemSetupInfo_Identity:
                                MsgMqTelemID.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqTelemSetupInfo_Password:
                                MsgMqTelemPwd.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropSetupInfo_General:
                                MsgMqttPropGen.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropSetupInfo_Topic:
                                MsgMqttPropTopic.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropSetupInfo_Identity:
                                MsgMqttPropID.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropSetupInfo_Password:
                                MsgMqttPropPwd.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropSetupInfo_CloudKey:
                                MsgMqttPropCloudKey.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MqttPropSetupInfo_Timing:
                                MsgMqttPropTiming.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CmdInfo_OpTraceText:
                                MsgStatusOpTrace.Parse(rxbytes, _data);

                                break;

                            // The event log, metrics and session packets from here on update the
                            // cache without notification.
                            case MsgTypes.EventLog_Critical:
                                MsgEventLogCritical.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.EventLog_Charge:
                                MsgEventLogCharge.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.EventLog_Discharge:
                                MsgEventLogDischarge.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.CELLS_RAPID_STATS_INFO:
                                MsgRapidStats.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SYSTEM_EXTSTATUS_INFO:
                                MsgSystemExtStatus.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DischgSetupInfo_01:
                                MsgControlDischargeSetup_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ShuntMetrics:
                                MsgShuntMetrics.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.ShuntMetrics_01:
                                MsgShuntMetrics_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetric_01:
                                MsgLifetimeMetrics_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetric_02:
                                MsgLifetimeMetrics_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetricA_03:
                                MsgLifetimeMetricsA_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetricA:
                                MsgLifetimeMetricsA.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.LifetimeMetricB:
                                MsgLifetimeMetricsB.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DailySessionInfo:
                                MsgDailySession.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DailySessionInfo_01:
                                MsgDailySession_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DailySessionHistResp:
                                MsgDailySessionHist.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.QuickSessionHistResp:
                                MsgQuickSessionHist.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.QuickSessionMetrics:
                                MsgQuickSessionMetrics.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemDiscoInfo:
                                MsgSystemDisco.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.SystemDiscoInfo_01:
                                MsgSystemDisco_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DeviceDiscoInfo_01:
                                MsgDeviceDisco_01.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DeviceDiscoInfo_02:
                                MsgDeviceDisco_02.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.DeviceDiscoInfo_03:
                                MsgDeviceDisco_03.Parse(rxbytes, _data);

                                break;

                            case MsgTypes.MiscA_SetupInfo:
                                break;

                            default:
                                // Unrecognised types are reset to 0 so the counters below log them
                                // as unknown. MiscA_SetupInfo is deliberately listed as
                                // known but carry no parsing.
                                messageType = 0;
                                break;

                                #endregion Status
                        }

                        // Only packets that passed the system filter reach these counters, so
                        // filtered-out packets touch no counter. A parser exception skips them and
                        // counts an error instead. RxTrafficLen takes the length of the array left
                        // after type conversion.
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
                // Also reached for packets whose parser throws after IsOpen was set, so such a
                // packet still keeps the link open.
                _stats.Increment_RxError();
            }
        }

        /// <summary>
        /// Records the sender on every discovery record. The sender becomes the command target only
        /// for the configured system in UDP mode.
        /// </summary>
        private void UpdateIPAddress(DiscoSystemSchema disco, IPAddress address)
        {
            // The discovery record is locked because it lives in the shared cache and may be read
            // on other threads.
            lock (disco.thisLock)
            {
                // Done for any system ID, so records for other controllers on the network also get
                // their address.
                disco.IpAddress = address.ToString();
            }

            if (ConnectViaNetwork && disco.SystemID == SystemID)
            {
                // From now on Transmit sends to this unicast address instead of DeviceAddress. A
                // later discovery from another address of the same system replaces it.
                RxAddress = address;

                // Called on every matching discovery, not only on the first one.
                _stats.VerifyFwVersMatch(disco.FwVersText);

                // Connected is set only when reception is enabled. System info is requested once
                // per connection, on the first matching discovery.
                if (!_stats.Connected)
                {
                    // If EnableRx is false, Connected stays false, so this branch and its info
                    // request repeat on each matching discovery.
                    _stats.Connected = _stats.EnableRx;

                    _cmdTx.RequestInfo(CmdRequestTypes.SystemDiscoInfo);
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
            // Clearing IsOpen and Connected keeps the watchdog check and the ping task idle until
            // matching discovery and accepted packets arrive again.
            _stats.Reset();
            _stats.IsOpen = false;
            _stats.Connected = false;

            if (!Engine.IsOpen)
            {
                // Skipped when the transport is already running, so Connect can be called again
                // without restarting it.
                Engine.Start();
            }

            // Registration comes last, so commands are only routed to the socket once the receiver
            // has been started.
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

        /// <summary>
        /// Unsubscribing first stops new commands from reaching the send path before the receiver
        /// stops. Link flags are left as they are until the next Connect or a watchdog timeout
        /// clears them.
        /// </summary>
        public void Close()
        {
            cmdTx_Unregister();

            if (Engine != null && Engine.IsOpen)
            {
                Engine.Stop();
            }
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing for a C# event, which is what lets
        /// cmdTx_Register call this unconditionally.
        /// </summary>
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

        /// <summary>
        /// Set once this service has sent a wake-up. It switches HasPingOverdue from the
        /// MqttIsActiveBroadcast check to the timing checks. Only the watchdog timeout clears it in
        /// this class, and the public setter lets outside code change it too.
        /// </summary>
        public bool IsMasterWakeup { get; set; }

        /// <summary>
        /// Sends an active-broadcast wake-up when the link is connected, one of the two triggers
        /// holds and HasPingOverdue agrees. Each send restarts the resend timer.
        /// </summary>
        private void Process_PingTask()
        {
            // HasRecentHeartbeat only reflects Connected, so nothing is sent before a matching
            // discovery or after a watchdog timeout.
            if (!HasRecentHeartbeat())
            {
                return;
            }

            //send a request if not received once enabled
            bool pingEventMissing = _data.CommsChSetup.CollectRxTime == DateTime.MinValue;

            //send a request if WiFi is set to active
            bool pingEventActiveWifi = _data.CommsChSetup.WifiBroadcastMode == WifiBroadcastModes.Verbose;

            if (pingEventMissing || pingEventActiveWifi)
            {
                if (HasPingOverdue())
                {
                    // The interval is at most 360, so the cast to short cannot overflow.
                    short timeout = (short)GetPingInterval();

                    // The same interval that drives the resend timing is passed to the controller.
                    // With the default of 360 s, the next send is due once more than 300 s have
                    // passed.
                    _cmdTx.Start_ActiveBroadcast(timeout);

                    IsMasterWakeup = true;
                    // Kept in UTC to match the elapsed-time subtraction in HasPingOverdue.
                    timeTx_PollPing = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Only returns Connected and does not look at receive times.
        /// </summary>
        private bool HasRecentHeartbeat()
        {
            return (_stats.Connected);
        }

        /// <summary>
        /// Decides whether a wake-up is due. After this service has sent one, it is due when none
        /// has been sent since the last reset, when CellGroupStatus has not arrived for over 10 s,
        /// or when the interval minus 60 s has passed. Before that, it is due unless the controller
        /// already reports active broadcast.
        /// </summary>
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
                    // For example, if CellGroupStatus last arrived 11 s ago, a send is due on this
                    // call regardless of the interval.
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

            // Each fast mode scales the 360 s default: min2 gives 360/3 = 120, min3 gives 360/2 =
            // 180, min4 gives 720/3 = 240 and min5 gives 1800/6 = 300. With min2, HasPingOverdue
            // resends once more than 120 - 60 = 60 s have passed.
            switch (_settings.MqttClientPingMode)
            {
                case MqttClientPingModes.min2:
                    pingInterval = 6 * 60 / 3;
                    break;

                case MqttClientPingModes.min3:
                    pingInterval = 6 * 60 / 2;
                    break;

                case MqttClientPingModes.min4:
                    pingInterval = 6 * 60 * 2 / 3;
                    break;

                case MqttClientPingModes.min5:
                    pingInterval = 6 * 60 * 5 / 6;
                    break;

                default:
                    break;
            }
            return pingInterval;
        }
        #endregion
    }
}
