/*
 * Runs a timer-driven device provisioning sequence. Each tick of TimerAgent calls Processing_Task,
 * which adds one to Step and runs that stage, so stages 1 to 25 run strictly in order. A waiting
 * stage counts Attempt and then does one of three things: it lowers Step to repeat itself, lowers
 * it by two to resend the request stage before it, or calls Processing_ErrorTask once past its
 * limit. The stages check Wi-Fi, web licensing, optional team membership through hub request and
 * reply events, USB with an optional reboot, the MQTT and web links, a data snapshot and a full
 * cache push. The has* flags record these results, and the last stage needs seven of them before
 * it stops the timer and raises the saved event.
 */
using System.Text;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types;
using MQ = Garlelio.Core.Communication.MQTT.Interfaces;
using Json = Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    /// Provision

    public class MqttProvisionSetupTx : AsyncSubTaskTxBase<MqttProvisionOptionSchema>, IMqttProvisionSetupTx
    {
        /// <summary>
        /// Shared cache. Stages read Wi-Fi and MQTT state, the current user's identity, received
        /// payloads and record receive times from it. BeginSend and stage 13 also write its
        /// WifiState.
        /// </summary>
        private readonly IDataCache _data;
        private readonly IConnectionBroker _broker;
        /// <summary>
        /// Supplies SerialName for the USB stages and LicensingExpiryDate, which BeginSend resets
        /// and Task_Verify_License reads.
        /// </summary>
        private readonly IWatchMonToolkitSettings _settings;
        private readonly MQ.IDeviceMqttService _deviceMqttService;
        /// <summary>
        /// Only TxTrafficLen is read, as the evidence of web command traffic in stage 20.
        /// </summary>
        private readonly IConnectionMsgHeader _stats;
        private readonly MQ.IMqttLicensing _licensing;
        private readonly MQ.ICmdWebPoller _webPoller;
        private readonly MQ.IMqttSetupManager _mqttSetupManager;
        /// <summary>
        /// The writer sends the team verify and add requests. The filter below raises their
        /// replies, and each request subscribes its own handler.
        /// </summary>
        private readonly MQ.IHubTxWriter _hubTxWriter;
        private readonly MQ.IHubRxFilter _hubRxFilter;

        public MqttProvisionSetupTx(ITimer timer, ISenderProxy cmdTx, IWatchMonToolkitSettings settings, IDataCache data, IConnectionBroker broker,
                MQ.IDeviceMqttService deviceMqttService, IConnectionMsgHeader stats, MQ.IMqttLicensing licensing, MQ.ICmdWebPoller webPoller, MQ.IMqttSetupManager mqttSetupManager,
                MQ.IHubTxWriter hubTxWriter, MQ.IHubRxFilter hubRxFilter
            ) : base(timer, cmdTx)
        {
            _data = data;
            _broker = broker;
            _settings = settings;
            _deviceMqttService = deviceMqttService;
            _stats = stats;
            _licensing = licensing;
            _webPoller = webPoller;
            _mqttSetupManager = mqttSetupManager;
            _hubTxWriter = hubTxWriter;
            _hubRxFilter = hubRxFilter;

        }

        /// <summary>
        /// max attempt count [0, 255]
        /// </summary>
        protected override int MaxAttempts
        {
            // Limits stages 1, 3, 5 and 20: a stage fails once Attempt exceeds 20, so the 21st
            // failed check is the error. At the 1000 ms monitor interval that is about 21 seconds
            // of polling.
            get { return 20; }
        }

        /// <summary>
        /// [50, 10000] ms
        /// </summary>
        protected override int IntervalShort
        {
            // Gap used after a stage succeeds or is skipped, so the next stage follows almost at
            // once.
            get { return 100; }
        }

        /// <summary>
        /// [50, 10000] ms
        /// </summary>
        protected override int IntervalMonitor
        {
            // Polling gap used while a stage waits and checks again.
            get { return 1000; }
        }

        /// <summary>
        /// max connect attempt
        /// </summary>
        protected override int MaxConnectAttempts
        {
            // Limits the USB, Wi-Fi-after-reconnect, MQTT and web broker waits (stages 10, 13, 14,
            // 15, 17): up to 91 checks, about 91 seconds each at 1000 ms.
            get { return 90; }
        }

        /// <summary>
        /// [50, 10000] ms
        /// </summary>
        protected override int IntervalRqstReply
        {
            // Gap set by stages that send a request, giving the device or service 1500 ms before
            // the next stage checks.
            get { return 1500; }
        }

        /// <summary>
        /// Number of distinct device sent times seen for the data messages since stage 17 reset it.
        /// Stage 20 needs more than two.
        /// </summary>
        public int WebDatRxCount { get; private set; }

        /// <summary>
        /// Latest device sent time seen on a data message. The cache check in stage 22 treats any
        /// record received before it as missing.
        /// </summary>
        public DateTime InitialSentTime { get; private set; }

        /// <summary>
        /// This flag and the other has* flags are cleared in BeginSend and set by the Task_Verify_*
        /// checks. Stage 25 tests all of them except hasMqttLinked.
        /// </summary>
        public bool hasUsbConnect { get; private set; }

        public bool hasWifiJoinAp { get; private set; }

        public bool hasMqttLinked { get; private set; }

        public bool hasLicense { get; private set; }

        public bool hasWebConnect { get; private set; }

        public bool hasWebCache { get; private set; }

        public bool hasWebCmd { get; private set; }

        /// <summary>
        /// Turns true only on the third distinct sent time. It turns false again only when no data
        /// message is cached or the MQTT service is disconnected.
        /// </summary>
        public bool hasWebDat { get; private set; }

        /// <summary>
        /// Rebuilt on every cache check. It holds at most one line, because the checks stop at the
        /// first gap, and stage 22 prints it when it gives up.
        /// </summary>
        private StringBuilder missingList = new StringBuilder();

        /// <summary>
        /// Written by the hub reply handlers on their event, and polled by stage 8 on the timer.
        /// True means the team stage may go on.
        /// </summary>
        private bool ReplyCanContinue { get; set; }

        private int ReplyCode { get; set; }

        private string ReplyMessage { get; set; }

        /// <summary>
        /// 0 or 1 after each check, shown in stage 22's progress text.
        /// </summary>
        private int missingListCount;

        /// <summary>
        /// Trigger a start of task
        /// </summary>
        public override void BeginSend(MqttProvisionOptionSchema setup)
        {
            // copy setup
            Setup.Copy(setup);

            // Reset date
            _settings.LicensingExpiryDate = new DateTime?(DateTime.MinValue);

            // Reset state
            _data.SystemStatus.WifiState = WifiOpStates.BroadcastStart;

            // Reset flags
            WebDatRxCount = 0;
            // With MinValue, the first data message's sent time counts as progress. Until then it
            // adds no freshness test, because nothing can be received before MinValue.
            InitialSentTime = DateTime.MinValue;
            hasLicense = false;
            hasWebConnect = false;
            hasUsbConnect = false;
            hasWifiJoinAp = false;
            hasMqttLinked = false;
            hasWebCache = false;
            hasWebCmd = false;
            hasWebDat = false;

            // Reset counters
            Attempt = 0;
            // Step starts at 0 because Processing_Task increments before the switch, so the first
            // tick runs stage 1.
            Step = 0;

            // start timer cycle
            TimerAgent.SetInterval(this.IntervalShort);
            // Each stage then sets the interval before the tick that follows it.
            TimerAgent.Start();
        }

        /// <summary>
        /// Called on each timer tick. Step -= 1 makes the next tick land on the same case again.
        /// Step -= 2 makes it land on the case before, which is normally the one that sent the
        /// request. Step += 2 skips two stages. Attempt is shared by all stages and reset to 0
        /// whenever a stage succeeds, so each wait starts with its full budget.
        /// </summary>
        protected override void Processing_Task()
        {
            Step += 1;
            switch (Step)
            {
                // BeginSend set WifiState to BroadcastStart, so this stage passes only after a new
                // BroadcastRunning value reaches the cache. Each failure requests comms status and
                // checks again 1000 ms later.
                case 1: // Verify WiFi connect - failure due AP offline
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify device has made wifi connection (attempt {0})", this.Attempt));
                    hasWifiJoinAp = Task_Verify_WifiJoinAp();
                    if (hasWifiJoinAp)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Device has a Wifi connection");
                        TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt > MaxAttempts)
                    {
                        OnSubTaskError("Device has NO Wifi connection");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        CmdTx.RequestInfo(CmdRequestTypes.StatusCommsInfo);
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 2: // Setup WEB Agent - License
                    // Opens web access and gives stage 3 1500 ms before it checks the licensing
                    // connection.
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Connecting to web licensing");
                    _broker.ModifyConnectionWebAccess(true);
                    break;

                case 3: // Verify WEB Connect And License Connect (if this fails then do not proceed). 
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify connection to web (attempt {0})", this.Attempt));
                    // Only the licensing connection's IsConnected is tested here. The device's
                    // MQTT link is checked later, in stage 17.
                    if (Task_Verify_WebLicenseConnect())
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Connected to web licensing");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt % 5 == 0)
                    {
                        // The modulo test comes before the limit test. At attempts 5, 10, 15 and
                        // 20 the next tick reruns stage 2 to reopen web access, so only attempt 21
                        // reaches the error branch.
                        Step -= 2; // retry connection
                    }
                    else if (Attempt > MaxAttempts)
                    {
                        OnSubTaskError("No connection to web licensing");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 4: // Setup WEB Agent - License data
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Fetch web licensing");
                    // Asks for the licensing data. Stage 5 reads the result through
                    // LicensingExpiryDate, which BeginSend reset to MinValue.
                    _licensing.PublishEnquiry();
                    break;

                case 5: // Verify License (Fix License or fail, if this fails then do not proceed)
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify web licensing (attempt {0})", this.Attempt));
                    // Passes once the expiry date differs from the MinValue set in BeginSend.
                    hasLicense = Task_Verify_License();
                    if (hasLicense)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Web license exists");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt == 10)
                    {
                        OnProgressTask("Publish basic license");
                        _licensing.PublishDefault();
                    }
                    else if (Attempt > MaxAttempts)
                    {
                        OnSubTaskError("Web license missing");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        // Step becomes 3, so the next tick reruns stage 4 and republishes the
                        // enquiry before checking again.
                        Step -= 2;
                    }
                    break;

                case 6: // Start - Add Device to a Team

                    if (!Setup.AddToTeam) // Not required, then skip a few steps
                    {
                        // Step becomes 8, so the next tick runs stage 9 and both team stages are
                        // skipped.
                        Step += (2);
                    }
                    else
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Attempt to add device to team");
                    }

                    TimerAgent.SetInterval(this.IntervalShort);
                    break;

                case 7: // Verify device belongs or can belong to an account (continue if fails).

                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Verifyng new device to Team");
                    // Sends the verify request and subscribes for the reply. The result arrives
                    // through RxHubFilter_ReceiveUsrBatVerify, not here.
                    Process_UsrBatVerify();
                    break;

                case 8: // Verify Wait for Confirm Team
                    Attempt += 1;
                    OnProgressTask(string.Format("Attempting to add device to team (attempt {0})", this.Attempt));
                    // Becomes true on a 409 verify reply or on a 200 or 204 add reply.
                    if (ReplyCanContinue)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Added device to Team");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt > 10)
                    {
                        OnSubTaskError("Failed to add new device to Team");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        // Step becomes 6, so the next tick reruns stage 7. That clears
                        // ReplyCanContinue and sends a fresh verify request before this stage
                        // looks again.
                        Step -= 2;
                    }
                    break;

                case 9: // Setup Agent to connect 
                    TimerAgent.SetInterval(this.IntervalMonitor);
                    OnProgressTask("Connecting to USB");
                    // Opens USB on the configured serial port. Stage 10 starts checking 1000 ms
                    // later.
                    _broker.ModifyConnectionUsb(_settings.SerialName);
                    break;

                case 10: // Verify Agent has Usb connect (if this fails then do not proceed). 
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify connection to USB (attempt {0})", this.Attempt));
                    // The assignment stores the check's result in hasUsbConnect as well as testing
                    // it.
                    if (hasUsbConnect = Task_Verify_UsbConnect())
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Connected device via USB");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("No connection to device via USB");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 11: // Determine if force reboot, else skip few steps 
                    if (!Setup.ForcedReboot) // Not required, then skip
                    {
                        // Step becomes 13, so the next tick runs stage 14 and the USB link made in
                        // stage 10 is kept.
                        Step += 2;
                        TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else // manual intervention required, power cycle comms board, then continue
                    {
                        // After the reboot request, stage 12 reopens USB 1500 ms later.
                        TimerAgent.SetInterval(this.IntervalRqstReply);
                        OnProgressTask("Trigger Device restart");
                        OnSubTaskSuccess("Trigger Device restart");
                        CmdTx.Reboot_Device();
                    }
                    break;

                case 12: // Setup Agent to connect 
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Connecting to USB");
                    // Reconnects on the same serial name as stage 9, with the 1500 ms reply
                    // interval before stage 13 polls.
                    _broker.ModifyConnectionUsb(_settings.SerialName);
                    break;

                case 13: // Verify Agent has Usb reconnect
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify reconnection to USB (attempt {0})", this.Attempt));
                    if (hasUsbConnect = Task_Verify_UsbConnect())
                    {
                        Attempt = 0;
                        // WifiState goes back to BroadcastStart, so stage 14 waits for
                        // BroadcastRunning to be reported again and does not pass on the value
                        // stage 1 saw.
                        _data.SystemStatus.WifiState = WifiOpStates.BroadcastStart;
                       TimerAgent.SetInterval(this.IntervalShort);
                        OnSubTaskSuccess("Reconnect device via USB");
                    }
                    else if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("No reconnection to device via USB");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 14: // Verify WiFi connect - failure due AP offline
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify device has made wifi connection (attempt {0})", this.Attempt));
                    // The return value is ignored. The method sets hasWifiJoinAp itself, and the
                    // next line tests that.
                    Task_Verify_WifiJoinAp();
                    if (hasWifiJoinAp)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Device has a Wifi connection");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("Device has no Wifi connection");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 15: // Verify MQTT has joined Access Point Remote Host
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify device has made WEB connection (attempt {0})", this.Attempt));
                    // Linked when MqttState exceeds 2. Each failure requests comms status again
                    // before the next check.
                    if (hasMqttLinked = Task_Verify_MqttLinked())
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Device has a WEB connection");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("Device has no WEB connection");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        CmdTx.RequestInfo(CmdRequestTypes.StatusCommsInfo);
                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 16: // Setup Web Connection 
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Connecting to web");
                    // Opens web access a second time. Stage 17 checks it through the device MQTT
                    // service rather than the licensing connection.
                    _broker.ModifyConnectionWebAccess(true);
                    break;

                case 17: // Verify Web Connection, or return to last step
                    Attempt += 1;
                    Task_Verify_WebConnect();
                    if (hasWebConnect)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Connected to web broker");
                        TimerAgent.SetInterval(this.IntervalShort);

                        // reset
                        WebDatRxCount = 0;
                        // Clearing the count and timestamp here makes stage 20 count only
                        // snapshots that arrive from this point on.
                        InitialSentTime = DateTime.MinValue;
                    }
                    else if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("No connection to web broker");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        // The progress text tells an open broker with an offline device apart from
                        // a broker that isn't open. Both wait the same way.
                        if (_broker.IsOpen)
                        {
                           OnProgressTask(string.Format("Verify - Device Offline (attempt {0})", this.Attempt));
                        }
                        else
                        {
                            OnProgressTask(string.Format("Verify - Broker Inactive (attempt {0})", this.Attempt));
                        }                     

                        TimerAgent.SetInterval(this.IntervalMonitor);
                        Step -= 1;
                    }
                    break;

                case 18: // Pause WEB Agent for now, as complete sweep snapshot is next
                    OnProgressTask("Inform Web Agent to pause polling");
                    // No interval is set here. The next stage follows after the 100 ms left by
                    // stage 17's success, the only way into this stage.
                    _webPoller.Pause();
                    break;

                case 19: // Sent updated web command, for response to force a msg update
                    OnProgressTask("Trigger web command request");
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    // The reply traffic to this request is what stage 20 looks for.
                    CmdTx.RequestInfo(CmdRequestTypes.DeviceDiscoInfo);
                    break;

                case 20: // Verify Web Cache - received a response from command 
                    Attempt += 1;
                    OnProgressTask(string.Format("Verify web command reply from device (attempt {0})", this.Attempt));
                    Task_Verify_WebCmdReply();
                    // Both are needed: some transmitted traffic, and a third distinct data
                    // snapshot.
                    if (hasWebCmd && hasWebDat)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Heard web command reply");
                       TimerAgent.SetInterval(this.IntervalShort);
                    }
                    else if (Attempt > MaxAttempts)
                    {
                        OnSubTaskError("No web reply from device");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        // Step becomes 18, so the next tick reruns stage 19 and requests discovery
                        // info again. The interval stays at the 1500 ms set by stage 19, so
                        // requests and checks alternate at that pace.
                        Step -= 2;
                    }
                    break;

                case 21: // Setup Device to Push Cache - Sent command, to push setup and status
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Trigger device to push full web cache");
                    // Asks the device to push its full cache. Stage 22 checks the records against
                    // InitialSentTime from stage 20.
                    CmdTx.RequestInfo(CmdRequestTypes.Poller_FullCache);
                    break;

                case 22: // Verify Cache - Determine if some records missing,
                    Attempt += 1;
                    // Recomputes hasWebCache and the missing count before the progress text shows
                    // them.
                    Task_Verify_WebCache();
                    OnProgressTask(string.Format("Verify web cache records (attempt {0}, missing {1})", this.Attempt, this.missingListCount));
                    // When incomplete, attempts 15 and 30 go back to stage 21 to request the full
                    // cache again. Other attempts check again after 1000 ms, and attempt 46 is the
                    // error.
                    if (hasWebCache)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Full web cache received");
                    }
                    else if (Attempt == 15 || Attempt == 30)
                    {
                        // Try to retrieve some of the missing data, 
                        Step -= 2;  // Repeat
                    }
                    else
                    {
                        if (Attempt > 45)
                        {
                           OnSubTaskError("Missing web cache records");
                           // Names only the first missing record found by the last check.
                           OnSubTaskError(missingList.ToString());
                           Processing_ErrorTask();
                        }
                        else
                        {
                            TimerAgent.SetInterval(this.IntervalMonitor);
                            Step -= 1;
                        }
                    }
                    break;

                case 23: // Request set up Licensing - Prompts Web Agent to sent updated setup and status 
                    TimerAgent.SetInterval(this.IntervalRqstReply);
                    OnProgressTask("Notify Web Agent that device is ready");
                    // A second enquiry, sent once the cache is complete. It is marked successful
                    // without waiting for a reply.
                    _licensing.PublishEnquiry();
                    OnSubTaskSuccess("Notify that device is ready");
                    break;

                case 24: // Resume WEB Agent 
                    OnProgressTask("Inform Web Agent to resume polling");
                    // Resumes the polling paused in stage 18.
                    _webPoller.Resume();
                    break;

                case 25: // Ensure all checks are okay, else invoked in error condition
                    // The team stages and hasMqttLinked are not part of this test.
                    if (hasWebConnect
                        && hasLicense
                        && hasUsbConnect
                        && hasWifiJoinAp
                        && hasWebCache
                        && hasWebCmd
                        && hasWebDat)
                    {
                        // Set done event!
                       TimerAgent.Stop();
                       // The timer is stopped before the saved event, so no further stage runs
                       // after completion.
                       InvokeSavedEvent();
                    }
                    else
                    {
                        // any condition not met, then is error
                       Processing_ErrorTask();
                    }
                    break;

                default:
                    // Any Step past 25, reached only if ticks continue after stage 25, resets Step
                    // and Attempt, so the following tick starts over at stage 1.
                    Step = 0;
                    Attempt = 0;
                    break;

            }
        }

        /// <summary>
        /// Verify wifi joined to Access Point as Client
        /// </summary>
        private bool Task_Verify_WifiJoinAp()
        {
            // Only BroadcastRunning counts. Every other WifiOpStates value counts as not joined,
            // including the BroadcastStart written by BeginSend and stage 13.
            hasWifiJoinAp = (_data.SystemStatus.WifiState == WifiOpStates.BroadcastRunning);
            return hasWifiJoinAp;
        }

        /// <summary>
        /// Verify web licensing connection exists 
        /// </summary>
        private bool Task_Verify_WebLicenseConnect()
        {
            return _licensing.IsConnected;
        }

        /// <summary>
        /// Verify Licensing exists, then MQTT is valid, online is status indicator!
        /// </summary>
        private bool Task_Verify_License()
        {
            // LicensingExpiryDate is nullable, so the lifted != also returns true for a null date.
            hasLicense = (_settings.LicensingExpiryDate != DateTime.MinValue);
            return hasLicense;
        }

        /// <summary>
        /// Verify device is connected via USB
        /// </summary>
        private bool Task_Verify_UsbConnect()
        {
            hasUsbConnect = _broker.UsbConnected;
            return hasUsbConnect;
        }

        /// <summary>
        /// Verify wifi MQTT joined to valid APP id and Cloud Access Point
        /// </summary>
        private bool Task_Verify_MqttLinked()
        {
            // Compares the raw MqttState with 2: values of 3 and above count as linked.
            hasMqttLinked = (_data.SystemStatus.MqttState > 2);
            return hasMqttLinked;
        }

        /// <summary>
        /// last task of process - Verify Web Status
        /// </summary>
        private bool Task_Verify_WebConnect()
        {
            // The same IsConnected test also gates the web command and cache checks below.
            hasWebConnect = _deviceMqttService.IsConnected;
            return hasWebConnect;
        }

        /// <summary>
        /// Sets hasWebCmd from the transmit traffic count, and hasWebDat from how many distinct
        /// snapshots of the data messages have been seen. Both are cleared while the MQTT service
        /// is disconnected.
        /// </summary>
        private void Task_Verify_WebCmdReply()
        {
            if (_deviceMqttService.IsConnected)
            {
                // Any transmitted traffic since the counter's last reset counts as a web command
                // being heard.
                hasWebCmd = (_stats.TxTrafficLen > 0);

                // The two message IDs the snapshot timestamps are taken from.
                ushort msgID_dat0 = 0x3032;
                ushort msgID_dat1 = 0x3033;

                // Find returns the first cached payload with either ID, so only that one payload's
                // timestamp is tracked.
                var rxMsg = _data.RxMsgTypePayloads.Find(x => (x.MsgID == msgID_dat0 || x.MsgID == msgID_dat1));
                // With no such payload cached, the count restarts and hasWebDat drops.
                if (rxMsg == null)
                {
                    hasWebDat = false;
                    WebDatRxCount = 0;
                    return;
                }

                // Example: after stage 17 sets InitialSentTime to MinValue, replies sent at T1,
                // T1, T2 and T3 give counts 1, 1, 2 and 3, and hasWebDat turns true at T3. A
                // repeated timestamp adds nothing, so the device must keep sending newer data.
                if (InitialSentTime != rxMsg.DeviceSentTime) // check if snap shot of data has progressed
                {
                    InitialSentTime = rxMsg.DeviceSentTime;
                    WebDatRxCount++;

                    if (WebDatRxCount > 2) // how many refresh response messages to allow
                    {
                        hasWebDat = true;
                    }
                }
            }
            else
            {
                hasWebCmd = false;
                hasWebDat = false;
            }
        }

        /// <summary>
        /// While disconnected the cache counts as incomplete and the list is emptied, so stage 22
        /// shows missing 0 even though hasWebCache is false.
        /// </summary>
        private void Task_Verify_WebCache()
        {
            if (_deviceMqttService.IsConnected)
            {
                hasWebCache = !(VerifyMissingSetupCacheInfo());
            }
            else
            {
                missingList.Clear();
                hasWebCache = false;
                missingListCount = 0;
            }
        }

        /// <summary>
        /// Tests records in a fixed order: setup records first, then cell nodes, then status and
        /// metrics. The else-if chain stops at the first missing one, so missingListCount ends at 0
        /// or 1 and the result is true if any record is missing. Each test goes through
        /// MissingRxTime, which also counts a record as missing if it is older than
        /// InitialSentTime.
        /// </summary>
        private bool VerifyMissingSetupCacheInfo()
        {
            IDataCache data = _data;

            missingList.Clear();
            missingListCount = 0;

            // check data collection of system configuration setup and mqtt status update.
            if (MissingRxTime(data.SystemSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - HW System Setup");
                missingListCount++;
            }
            else if (MissingRxTime(data.CellGroupSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - HW CellGroup Setup");
                missingListCount++;
            }
            else if (MissingRxTime(data.ShuntSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - HW Shunt Setup");
                missingListCount++;
            }
            else if (MissingRxTime(data.CommsChSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - HW Integration Setup");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlCriticalSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control Critical");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlChargeSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control Charge");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlDischargeSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control Discharge");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlThermalSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control Thermal");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlRemoteSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control Remote");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlSchedulerSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control Scheduler");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlSchedulerSetup.CollectRxTime2))
            {
                missingList.AppendLine("Missing record - Control Scheduler");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlSocLimitSetup.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control SoC%");
                missingListCount++;
            }
            else if (VerifyMissingNodeInfo())
            {
                missingList.AppendLine("Missing record - Cell Nodes");
                missingListCount++;
            }
            else if (MissingRxTime(data.SystemStatus.CollectRxTime))
            {
                missingList.AppendLine("Missing record - System status");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlRemoteStatus.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Remote status");
                missingListCount++;
            }
            else if (MissingRxTime(data.ShuntStatus.CollectRxTime1))
            {
                missingList.AppendLine("Missing record - Stunt status");
                missingListCount++;
            }
            else if (MissingRxTime(data.ShuntMetrics.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Stunt metrics");
                missingListCount++;
            }
            else if (MissingRxTime(data.LifetimeMetrics.CollectRxTime) || MissingRxTime(data.LifetimeMetrics.CollectRxTime2))
            {
                missingList.AppendLine("Missing record - Lifetime metrics");
                missingListCount++;
            }
            else if (MissingRxTime(data.ControlCriticalStatus.CollectRxTime))
            {
                missingList.AppendLine("Missing record - Control logic state");
                missingListCount++;
            }

            return (missingListCount > 0);
        }

        /// <summary>
        /// A receive time also counts as missing when it is earlier than InitialSentTime, the
        /// latest snapshot time from stage 20. For example, with InitialSentTime at T and a record
        /// received at T minus 3 s, the record counts as missing until it is received again. While
        /// InitialSentTime is MinValue, only TimeUtils' test applies.
        /// </summary>
        private bool MissingRxTime(DateTime input)
        {
            if (TimeUtils.MissingRxTime(input))
                return true;

            return (InitialSentTime > input);
        }

        private bool MissingRxTime(DateTime? input)
        {
            // A null time counts as missing, and short-circuiting keeps .Value from being read on
            // null.
            return (!input.HasValue || MissingRxTime(input.Value));
        }

        /// <summary>
        /// True if any node lacks either receive time, and the loop stops at the first such node.
        /// An empty CellNodes collection gives false, so no node is required then.
        /// </summary>
        private bool VerifyMissingNodeInfo()
        {
            bool missing = false;

            foreach (var node in _data.CellNodes)
            {
                if (MissingRxTime(node.CollectRxTime1) || MissingRxTime(node.CollectRxTime2))
                {
                    missing = true;
                    break;
                }
            }

            return missing;
        }

        /// <summary>
        /// Request hub to verify the device can be added to a Team
        /// </summary>
        private void Process_UsrBatVerify()
        {
            try
            {
                // Clearing the reply state makes stage 8 wait for this request's own reply, since
                // stage 7 reruns after each failed stage 8 check.
                ReplyCanContinue = false;
                ReplyCode = 0;
                ReplyMessage = string.Empty;

                Json.TX.MsgRqstUsrBatVerify request = new()
                {
                    AppID = _mqttSetupManager.AppId,
                    IPAdr = _mqttSetupManager.IpAdrText,
                    UserID = _data.CurrentUser.UserID,
                    TeamID = _data.CurrentUser.TeamID,
                    SerialNo = _data.CurrentUser.SerialNo,
                    SystemID = _data.CurrentUser.SystemID,
                    CloudKey = Setup.CloudKey,
                    Ignore = new List<String>()
                };

                // Each option that is set adds one tag to Ignore. With none set, the list goes out
                // empty.
                if (Setup.IgnoreOwner)
                    request.Ignore.Add("owner");

                if (Setup.IgnoreSystemID)
                    request.Ignore.Add("id");

                if (Setup.IgnoreCloudKey)
                    request.Ignore.Add("ckey");

                // Subscribing before Write means a reply raised during or just after the write
                // still reaches the handler, which removes itself on arrival.
                _hubRxFilter.ReceiveUsrBatVerify += RxHubFilter_ReceiveUsrBatVerify;
                _hubTxWriter.Write(request);
            }
            catch (Exception e)
            {
                ReplyCanContinue = true;
                ReplyCode = -1;
                ReplyMessage = e.Message;
                OnSubTaskError($"ERR VerifyDevice2Team {ReplyCode} {ReplyMessage}");
                Processing_ErrorTask();
            }
        }

        /// <summary>
        /// Hub Response to Json.RX.MsgRespUsrBatVerify 
        /// </summary>
        private void RxHubFilter_ReceiveUsrBatVerify(object sender, Json.RX.MsgRespUsrBatVerify e)
        {
            // The handler is removed first, so each subscription handles one reply. A later reply
            // needs stage 7 to subscribe again.
            try
            {
                // Cleanup event hooks
                _hubRxFilter.ReceiveUsrBatVerify -= RxHubFilter_ReceiveUsrBatVerify;

                // Properties to verify
                ReplyCode = e.Status;
                ReplyMessage = e.Message;

                // Status 200 sends the add request at once and leaves ReplyCanContinue false until
                // that reply arrives. 409 lets stage 8 continue with no add request. Any other
                // status is an error.
                switch (ReplyCode)
                {
                    case 200:  // success
                        // Runs inside this reply event, so the add request goes out before stage 8
                        // next checks.
                        Process_TeamBatAdd();
                        break;

                    case 409: // Conflict progress
                        ReplyCanContinue = true;
                        break;

                    default: // Error condition		            
                        OnSubTaskError($"ERR VerifyDevice2Team {ReplyCode} {ReplyMessage}");
                        Processing_ErrorTask();
                        break;
                }

            }
            catch (Exception ex)
            {
                ReplyCanContinue = true;
                ReplyCode = -1;
                ReplyMessage = ex.Message;
                OnSubTaskError($"ERR VerifyDevice2Team {ReplyCode} {ReplyMessage}");
                Processing_ErrorTask();
            }
        }

        /// <summary>
        /// Request hub to add the device to Team
        /// </summary>
        private void Process_TeamBatAdd()
        {
            try
            {
                // Cleared again so stage 8 waits for the add reply rather than the verify result.
                ReplyCanContinue = false;
                ReplyCode = 0;
                ReplyMessage = string.Empty;

                // Mode is 1 when IgnoreOwner is set and 0 otherwise. Devices holds only the
                // current user's serial number.
                Json.TX.MsgRqstTeamBatAdd request = new()
                {
                    UserID = _data.CurrentUser.UserID,
                    TeamID = _data.CurrentUser.TeamID,
                    Devices = new uint[] { _data.CurrentUser.SerialNo },
                    Mode = (Setup.IgnoreOwner) ? 1 : 0,
                };

                // Subscribed before Write for the same reason as the verify request, and the
                // handler removes itself on arrival.
                _hubRxFilter.ReceiveTeamBatAdd += RxHubFilter_ReceiveTeamBatAdd;
                _hubTxWriter.Write(request);
            }
            catch (Exception e)
            {
                ReplyCanContinue = true;
                ReplyCode = -1;
                ReplyMessage = e.Message;
                OnSubTaskError($"ERR AddDevice2Team {ReplyCode} {ReplyMessage}");
                Processing_ErrorTask();
            }
        }

        /// <summary>
        /// Hub Response to Json.RX.MsgRespTeamBatAdd 
        /// </summary>
        private void RxHubFilter_ReceiveTeamBatAdd(object sender, Json.RX.MsgRespTeamBatAdd e)
        {
            try
            {
                // Cleanup event hooks
                _hubRxFilter.ReceiveTeamBatAdd -= RxHubFilter_ReceiveTeamBatAdd;

                // Properties to verify
                ReplyCode = e.Status;
                ReplyMessage = e.Message;

                // Statuses 200 and 204 both let stage 8 finish the team step on its next check.
                // Any other status raises an error.
                switch (ReplyCode)
                {
                    case 200:  // success
                    case 204: // success progress
                        ReplyCanContinue = true;
                        break;

                    default: // Error condition
                        OnSubTaskError($"ERR AddDevice2Team {ReplyCode} {ReplyMessage}");
                        Processing_ErrorTask();
                        break;
                }

            }
            catch (Exception ex)
            {
                ReplyCanContinue = true;
                ReplyCode = -1;
                ReplyMessage = ex.Message;
                OnSubTaskError($"ERR AddDevice2Team {ReplyCode} {ReplyMessage}");
                Processing_ErrorTask();
            }
        }

    }
}
