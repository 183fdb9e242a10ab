/*
 * Runs the preliminary wizard checks as a step machine in which each Processing_Task call advances
 * Step and acts on it. Steps 1 and 2 request device status and compare the device clock with the
 * local clock, syncing it when SetTime is set. Steps 3 and 4 do the same for the Wi-Fi join state
 * when WifiJoin is set. Step 5 stops the timer and raises the saved event. A failed check steps
 * back two so the status request is re-sent, and a retry limit fails the run through
 * Processing_ErrorTask.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class WizardPrelimSetupTx : AsyncSubTaskTxBase<WizardPrelimSchema>, IWizardPrelimSetupTx
    {
        public WizardPrelimSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IDataCache data,
            IConnectionBroker broker,
            IWatchMonToolkitSettings settings)
            : base(timer, cmdTx)
        {
            _data = data;
            _broker = broker;
            _settings = settings;
        }

        protected override int MaxAttempts => 20;
        protected override int IntervalShort => 100;
        protected override int IntervalMonitor => 1000;
        protected override int MaxConnectAttempts => 90;
        protected override int IntervalRqstReply => 1500;

        public override void BeginSend(WizardPrelimSchema setup)
        {
            WizardPrelimSchema.Copy(Setup, setup);
            // Resetting WifiState means step 4 cannot pass on a state left from an earlier run; it
            // passes only once WifiState reads BroadcastRunning again.
            _data.SystemStatus.WifiState = WifiOpStates.BroadcastStart;
            _hasTimeOk = false;
            _hasUsbConnect = false;
            _hasWifiJoinAp = false;
            Attempt = 0;
            Step = 0;
            // 100 is the same value as IntervalShort.
            TimerAgent.SetInterval(100);
            TimerAgent.Start();
        }

        protected override void Processing_Task()
        {
            Step++;
            switch (Step)
            {
                case 1:
                    // Attempt is counted at the request here, not at the check in step 2.
                    Attempt++;
                    OnProgressTask($"Request device time (attempt {Attempt})");
                    CmdTx.RequestInfo(CmdRequestTypes.StatusCommsInfo);
                    return;

                case 2:
                    _hasTimeOk = Task_Verify_TimeOk();
                    if (_hasTimeOk)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Device _has Time Ok");
                        OnProgressTask("Device _has Time Ok");
                        TimerAgent.SetInterval(IntervalShort);
                        return;
                    }
                    // When the clock is off but SetTime is false, the time check is abandoned and
                    // the run moves on to Wi-Fi.
                    if (!Setup.SetTime)
                    {
                        Attempt = 0;
                        TimerAgent.SetInterval(IntervalShort);
                        return;
                    }
                    // More than MaxAttempts (20) tries fails the run.
                    if (Attempt > MaxAttempts)
                    {
                        OnSubTaskError("Too many attempts to fix the device time");
                        Processing_ErrorTask();
                        return;
                    }
                    // Time sync is sent on attempts 1, 4, 7 and so on, and the tries between only
                    // re-read the status.
                    if (Attempt % 3 == 1)
                    {
                        OnProgressTask("Syncronise Device-Time");
                        CmdTx.Modify_SystemTimeSync();
                        TimerAgent.SetInterval(IntervalMonitor);
                    }
                    // Step returns to 0, so the next increment re-runs step 1 and re-requests
                    // status.
                    Step -= 2;
                    return;

                case 3:
                    Attempt++;
                    OnProgressTask(string.Format("Request device wifi status (attempt {0})", Attempt));
                    CmdTx.RequestInfo(CmdRequestTypes.StatusCommsInfo);
                    return;

                case 4:
                    _hasWifiJoinAp = Task_Verify_WifiJoinAp();
                    if (_hasWifiJoinAp)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Device _has a Wifi connection");
                        OnProgressTask("Device _has a Wifi connection");
                        TimerAgent.SetInterval(IntervalShort);
                        return;
                    }
                    if (!Setup.WifiJoin)
                    {
                        Attempt = 0;
                        TimerAgent.SetInterval(IntervalShort);
                        return;
                    }
                    // Wi-Fi gets 30 tries, and the join command is sent on attempts 1, 10, 19 and
                    // 28.
                    if (Attempt > 30)
                    {
                        OnSubTaskError("Device _has no Wifi connection");
                        Processing_ErrorTask();
                        return;
                    }
                    if (Attempt % 9 == 1)
                    {
                        OnProgressTask("Connect Device to Wifi");
                        CmdTx.Modify_JoinWifiAP("ExampleLabWifi", "<wifi-password>");
                        TimerAgent.SetInterval(IntervalMonitor);
                    }
                    // Back to 2, so step 3 re-requests the comms status next.
                    Step -= 2;
                    return;

                case 5:
                    TimerAgent.Stop();
                    InvokeSavedEvent();
                    return;

                default:
                    Step = 0;
                    Attempt = 0;
                    return;
            }
        }

        private bool Task_Verify_TimeOk()
        {
            // This is the absolute gap between the local clock and the last reported device time;
            // a device 12 seconds behind gives 12, which is over the 10-second limit, so the check
            // fails.
            double diffSeconds = Math.Abs(DateTime.Now.Subtract(_data.SystemStatus.DeviceTime).TotalSeconds);
            _hasTimeOk = diffSeconds <= 10d;
            return _hasTimeOk;
        }

        private bool Task_Verify_WifiJoinAp()
        {
            // Only BroadcastRunning counts as joined.
            _hasWifiJoinAp = _data.SystemStatus.WifiState == WifiOpStates.BroadcastRunning;
            return _hasWifiJoinAp;
        }

        private bool Task_Verify_UsbConnect()
        {
            _hasUsbConnect = _broker.UsbConnected;
            return _hasUsbConnect;
        }

        protected override void Processing_ErrorTask()
        {
            // Before the base error handling, a missing USB link triggers a USB connection request
            // with the configured serial name.
            _hasUsbConnect = Task_Verify_UsbConnect();
            if (!_hasUsbConnect)
            {
                _broker.ModifyConnectionUsb(_settings.SerialName);
                OnProgressTask("Attempt connection via USB");
            }
            base.Processing_ErrorTask();
        }

        private readonly IDataCache _data;
        private readonly IConnectionBroker _broker;
        private readonly IWatchMonToolkitSettings _settings;
        private bool _hasTimeOk;
        private bool _hasUsbConnect;
        private bool _hasWifiJoinAp;
    }
}
