/*
 * Runs the post-wizard sequence as a step machine in which each Processing_Task call first
 * advances Step and then acts on it, setting the TimerAgent interval for what follows. The
 * sequence optionally reconnects over USB and optionally forgets Wi-Fi. On factory authorisation
 * it resets session and lifetime counters, and it always refreshes metrics. It then repeats until
 * the device no longer reports wizard setup required, optionally disables MQTT, and finally stops
 * the timer and raises the saved event. A step that must retry subtracts from Step so the next
 * increment lands back on it, and Attempt counts those retries and is cleared between stages.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class WizardAfterSetupTx : AsyncSubTaskTxBase<WizardAfterSchema>, IWizardAfterSetupTx
    {
        public WizardAfterSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IWatchMonToolkitSettings settings,
            IDataAgent dataAgent)
            : base(timer, cmdTx)
        {
            _broker = broker;
            _settings = settings;
            _dataAgent = dataAgent;
        }

        public bool hasUsbConnect { get; private set; }
        public bool hasWizReqd { get; private set; }

        /// <summary>
        /// Per-class limits and intervals: 100 for quick steps, 1000 while waiting on the device,
        /// 1500 after a command that expects a reply, and MaxConnectAttempts bounds the USB checks
        /// at step 2.
        /// </summary>
        protected override int MaxAttempts => 20;
        protected override int IntervalShort => 100;
        protected override int IntervalMonitor => 1000;
        protected override int MaxConnectAttempts => 90;
        protected override int IntervalRqstReply => 1500;

        public override void BeginSend(WizardAfterSchema setup)
        {
            // The flags are copied into the existing Setup rather than keeping the caller's
            // object, and results and counters are cleared so a repeated BeginSend restarts at
            // step 1.
            WizardAfterSchema.Copy(Setup, setup);
            hasUsbConnect = false;
            hasWizReqd = false;
            Attempt = 0;
            Step = 0;
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Start();
        }

        protected override void Processing_Task()
        {
            Step++;
            switch (Step)
            {
                case 1:
                    // Without USB reconnect, Step is moved to 2 so the next increment lands on 3
                    // and the USB check is skipped.
                    if (!Setup.ReconnectToUsb)
                    {
                        TimerAgent.SetInterval(IntervalShort);
                        OnProgressTask("Skip connecting to USB");
                        Step += 1;
                    }
                    TimerAgent.SetInterval(IntervalShort);
                    return;

                case 2:
                    Attempt++;
                    OnProgressTask(string.Format("Verify connection to USB (attempt {0})", Attempt));
                    hasUsbConnect = Task_Verify_UsbConnect();
                    if (hasUsbConnect)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Connected via USB");
                        TimerAgent.SetInterval(IntervalShort);
                        return;
                    }
                    // Once attempts pass MaxConnectAttempts (attempt 91 with 90), the run fails
                    // through Processing_ErrorTask.
                    if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("Connected via USB");
                        OnProgressTask("No connection to device via USB");
                        Processing_ErrorTask();
                        return;
                    }
                    // The connect request goes out on attempts 1, 6, 11 and so on, and the
                    // attempts in between only poll UsbConnected; the longer interval set here
                    // stays in force for those polls.
                    if (Attempt % 5 == 1)
                    {
                        TimerAgent.SetInterval(IntervalMonitor);
                        OnProgressTask("Connecting to USB");
                        _broker.ModifyConnectionUsb(_settings.SerialName);
                    }
                    // Stepping back by one makes the next call repeat step 2.
                    Step -= 1;
                    return;

                case 3:
                    if (Setup.WifiForget)
                    {
                        TimerAgent.SetInterval(IntervalRqstReply);
                        OnProgressTask("Forget Wifi");
                        OnSubTaskSuccess("Forget Wifi");
                        CmdTx.Modify_ForgetWifiAP();
                        return;
                    }
                    TimerAgent.SetInterval(IntervalShort);
                    return;

                case 4:
                    // Without factory authorisation Step jumps to 7, so the next call runs step 8
                    // and skips the two resets and the session-metric request; with it, break
                    // leaves Step at 4 and step 5 follows.
                    if (!_dataAgent.Authorisation.IsFactoryAuth)
                    {
                        Step += 3;
                        return;
                    }
                    break;

                case 5:
                    CmdTx.Reset_DailySession();
                    TimerAgent.SetInterval(IntervalMonitor);
                    return;

                case 6:
                    CmdTx.Reset_LifetimeCounters();
                    return;

                case 7:
                    CmdTx.RequestInfo(CmdRequestTypes.SessionMetric);
                    return;

                case 8:
                    CmdTx.RequestInfo(CmdRequestTypes.DailySessionInfo);
                    TimerAgent.SetInterval(IntervalMonitor);
                    return;

                case 9:
                    CmdTx.RequestInfo(CmdRequestTypes.LifetimeMetricA);
                    return;

                case 10:
                    Attempt++;
                    OnProgressTask(string.Format("Verify wizard setup required (attempt {0})", Attempt));
                    hasWizReqd = _dataAgent.Monitor.HasWizardSetupRequired();
                    // The limit is tested before the flag, so the sixth pass fails even if the
                    // flag has just cleared.
                    if (Attempt > 5)
                    {
                        OnSubTaskError("Wizard Setup required");
                        OnProgressTask("Too many attempts to set wizard setup required");
                        Processing_ErrorTask();
                        return;
                    }
                    if (!hasWizReqd)
                    {
                        Attempt = 0;
                        OnSubTaskSuccess("Wizard Setup noted");
                        TimerAgent.SetInterval(IntervalShort);
                        return;
                    }
                    OnProgressTask("Assign wizard setup");
                    TimerAgent.SetInterval(IntervalMonitor);
                    CmdTx.Modify_WizardRecentTime();
                    // After asking the device to record the wizard time, Step returns to 7, so
                    // steps 8 and 9 re-request daily-session and lifetime data before step 10
                    // checks again.
                    Step -= 3;
                    return;

                case 11:
                    // MQTT is disabled only when both MqttDisable and FactoryPreload are set.
                    if (Setup.MqttDisable && Setup.FactoryPreload)
                    {
                        TimerAgent.SetInterval(IntervalRqstReply);
                        OnProgressTask("Disable MQTT");
                        OnSubTaskSuccess("Disable MQTT");
                        CmdTx.Modify_MqttDisable();
                        return;
                    }
                    TimerAgent.SetInterval(IntervalShort);
                    return;

                case 12:
                    // Stopping the timer before raising the saved event ends the sequence.
                    TimerAgent.Stop();
                    InvokeSavedEvent();
                    return;

                default:
                    // Any other Step value resets Step and Attempt, so the next call starts at
                    // step 1.
                    Step = 0;
                    Attempt = 0;
                    break;
            }
        }

        private bool Task_Verify_UsbConnect()
        {
            // The reading is also stored in hasUsbConnect for callers to inspect.
            hasUsbConnect = _broker.UsbConnected;
            return hasUsbConnect;
        }

        private readonly IConnectionBroker _broker;
        private readonly IWatchMonToolkitSettings _settings;
        private readonly IDataAgent _dataAgent;
    }
}
