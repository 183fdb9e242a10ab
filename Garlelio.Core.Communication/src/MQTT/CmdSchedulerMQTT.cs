/*
 * Runs a timer-driven state machine that decides whether this client should be the one sending
 * MQTT wake-up broadcasts, moving Offline → Listener → Promote → Promoting → Verify → Master and
 * falling back to Listener when another sender is seen or heartbeats stop. The Elapsed handler
 * reads OperatingState on each tick and calls one poll task. Each SwitchTo_ method retunes the
 * shared tmrAgent interval, restarts the timer and records the new state under thisLock.
 * Acknowledge lets outside code push token results into the same state. Init runs from the
 * constructor, and nothing ticks until Start is called on a connected client.
 */
using System;
using System.Timers;

using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.Communication.MQTT.Interfaces;
using System.Diagnostics;
using System.Threading;

namespace Garlelio.Core.Communication.MQTT;

public class CmdSchedulerMQTT : ICmdSchedulerMQTT, IDisposable
{
    private readonly IMqttService _mqttService;
    private readonly IDataCache _dataCache;
    private readonly IWatchMonToolkitSettings _watchMonToolkitSettings;
    private readonly ISenderProxy _senderProxy;
    private readonly ILiveDisplayStatusSchema _liveDisplayStatusSchema;
    /// <summary>
    /// Guards IsBusy and the writes to OperatingState, because System.Timers.Timer raises Elapsed
    /// on thread-pool threads that can overlap.
    /// </summary>
    private readonly object thisLock = new();

    public CmdSchedulerMQTT(IMqttService mqttService, IDataCache dataCache, IWatchMonToolkitSettings watchMonToolkitSettings, ISenderProxy senderProxy, ILiveDisplayStatusSchema liveDisplayStatusSchema)
    {
        _mqttService = mqttService;
        _dataCache = dataCache;
        _watchMonToolkitSettings = watchMonToolkitSettings;
        _senderProxy = senderProxy;
        _liveDisplayStatusSchema = liveDisplayStatusSchema;
        Init();
    }

    #region "Wakeup Ping"
    private Stopwatch tmrWake;
    /// <summary>
    /// Seconds. A master transmits a wake-up only if at least this long has passed since the
    /// previous wake-up.
    /// </summary>
    private const double WakeupInterval_PING = 5 * 60;
    /// <summary>
    /// HasRecentHeatbeat divides this by 3, so a heartbeat counts as recent only if it is under 360
    /// / 3 = 120 seconds old.
    /// </summary>
    private const short WakeupInterval_KEEP = 6 * 60;

    #endregion
    #region "Poll Timer"
    private System.Timers.Timer tmrAgent;
    private const double PollInterval_BREIF = 2000; // msec
    private const double PollInterval_NOM = 5000;   // msec
    private const double PollInterval_MASTER = 30 * 1000;   // msec

    /// <summary>
    /// Creates the timer disabled at the 5000 ms nominal interval, so no tick fires until Start or
    /// a SwitchTo_ method starts it.
    /// </summary>
    internal void Init()
    {
        tmrAgent = new System.Timers.Timer();
        tmrAgent.Interval = PollInterval_NOM;
        tmrAgent.Enabled = false;
        tmrAgent.Elapsed += tmrAgent_Elapsed;
        tmrWake = new Stopwatch();
    }

    public void Stop()
    {
        // The poll timer is stopped only while the client is connected or the timer is running.
        // The wake stopwatch is always stopped, so the next HasPingOverdue call restarts it and
        // returns false.
        if (_mqttService.Client.IsConnected || tmrAgent.Enabled)
        {
            tmrAgent.Stop();
        }
        tmrWake.Stop();
    }

    public void Start()
    {
        // With a disconnected client this call does nothing, and the counter is not bumped.
        if (_mqttService.Client.IsConnected)
        {
            tmrAgent.Start();
            SwitchCounter++;  // track verification
        }
    }

    public bool Enabled
    {
        get
        {
            // Guards the window before Init has created the timer.
            if (tmrAgent == null)
                return false;

            return tmrAgent.Enabled;
        }
    }

    public EventHandler DevicePing { get; set; }
    public MqttWakeupOpstate OperatingState { get; set; }
    public int SwitchCounter { get; set; }
    /// <summary>
    /// When ping mode is Disabled, every tick resets OperatingState to Offline instead of running a
    /// poll task.
    /// </summary>
    private bool IsWakeupEnabled { get { return _watchMonToolkitSettings.MqttClientPingMode != MqttClientPingModes.Disabled; } }

    public void Dispose()
    {
        try
        {
            if (tmrAgent != null)
            {
                tmrAgent.Dispose();
            }
        }
        catch
        {
        }
    }
    #endregion

    private bool IsBusy = false;
    /// <summary>
    /// Re-entrancy guard: a tick that arrives while the previous one is still running returns at
    /// once instead of running a second poll task. The flag is cleared in finally, so an exception
    /// in a poll task cannot leave the scheduler stuck.
    /// </summary>
    private void tmrAgent_Elapsed(object sender, ElapsedEventArgs e)
    {
        lock (thisLock)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
        }

        try
        {
            // Losing either condition drops the state to Offline, so the next tick that passes
            // both checks starts again from Listener.
            if (IsWakeupEnabled && _dataCache.SystemStatus.MqttDeviceRxOnline)
            {
                switch (OperatingState)
                {
                    case MqttWakeupOpstate.Offline:
                        SwitchTo_Listener();
                        break;

                    case MqttWakeupOpstate.Listener:
                        PollTask_Listener();
                        break;

                    case MqttWakeupOpstate.Promote:
                        PollTask_Promote();
                        break;

                    case MqttWakeupOpstate.Promoting:
                        PollTask_Promoting();
                        break;

                    case MqttWakeupOpstate.Verify:
                        PollTask_Verify();
                        break;

                    case MqttWakeupOpstate.Master:
                        PollTask_Master();
                        break;
                }
            }
            else
            {
                OperatingState = MqttWakeupOpstate.Offline;
            }
        }
        finally
        {
            lock (thisLock)
            {
                IsBusy = false;
            }
        }
    }



    #region "Master - Controller"

    /// <summary>
    /// The Master tick is slowed to 30 s. Wake-up spacing is then enforced separately by the
    /// stopwatch in HasPingOverdue.
    /// </summary>
    private void SwitchTo_Master()
    {
        tmrAgent.Interval = PollInterval_MASTER;
        tmrAgent.Start();
        SwitchCounter++; // track verification

        lock (thisLock)
        {
            OperatingState = MqttWakeupOpstate.Master;
        }
    }

    private void PollTask_Master()
    {
        // IS ANYONE AWAKE?
        if (HasRecentHeatbeat())
        {
            // DO WE HAVE RECENT MQTT ONLINE STATUS?
            bool pingOverdue = HasPingOverdue();
            if (pingOverdue)
            {
                TransmitWakeup();
                return;
            }
        }
        else
        {
            SwitchTo_Listener();
        }
    }

    /// <summary>
    /// Starts the broadcast through the sender proxy first, then raises DevicePing for any
    /// subscriber.
    /// </summary>
    private void TransmitWakeup()
    {
        _senderProxy.Start_ActiveBroadcast(360);
        DevicePing?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Measures the time since the previous overdue result, not since the previous call. The first call
    /// after a stop returns false.
    /// </summary>
    private bool HasPingOverdue()
    {
        bool result = false;

        if (tmrWake.IsRunning)
        {
            result = tmrWake.Elapsed.TotalSeconds >= WakeupInterval_PING;
        }

        if (result || !tmrWake.IsRunning)
            tmrWake.Restart();
        return result;
    }
    #endregion


    #region "Offline - "

    private void SwitchTo_Offline()
    {
        tmrAgent.Interval = PollInterval_NOM;
        tmrAgent.Start();

        lock (thisLock)
        {
            OperatingState = MqttWakeupOpstate.Offline;
        }
    }
    #endregion


    #region "Listener Loop"
    private void SwitchTo_Listener()
    {
        tmrAgent.Interval = PollInterval_NOM;
        tmrAgent.Start();

        lock (thisLock)
        {
            OperatingState = MqttWakeupOpstate.Listener;
        }
    }

    /// <summary>
    /// Promotion starts only when no poll token has been received (token 0) and a heartbeat arrived
    /// within the last 120 s.
    /// </summary>
    private void PollTask_Listener()
    {
        // IS ANYONE AWAKE?
        if (_dataCache.SystemStatus.MqttPollRxToken == 0 && HasRecentHeatbeat())
        {
            // DO WE HAVE RECENT MQTT ONLINE STATUS?
            SwitchTo_Promote();
        }
    }

    /// <summary>
    /// A null heartbeat time leaves touchTime at 32767 s, which never passes the 120 s test, so it
    /// returns false. Example: a heartbeat 90 s ago gives 90 &lt; 120, so true; one 150 s ago gives
    /// false.
    /// </summary>
    public bool HasRecentHeatbeat()
    {
        double touchTime = Int16.MaxValue;
        if (_liveDisplayStatusSchema.HeartbeatRxTime != null)
        {
            touchTime = DateTime.Now.Subtract((DateTime)_liveDisplayStatusSchema.HeartbeatRxTime).TotalSeconds;
        }
        return touchTime < (double)WakeupInterval_KEEP / 3;
    }
    #endregion

    #region "Promote Master"
    private void SwitchTo_Promote()
    {
        // Breif delay before TX ping
        tmrAgent.Interval = 100;
        tmrAgent.Start();

        lock (thisLock)
        {
            OperatingState = MqttWakeupOpstate.Promote;
        }
    }

    /// <summary>
    /// A new Random is created on each call. When this back-off tick elapses the state is
    /// Promoting, whose next tick goes straight to Verify.
    /// </summary>
    private void PollTask_Promote()
    {
        // delay this agent from transmitting ping too soon
        int randomInterval = new Random().Next(2, 20) * 2000; // Between 4 and 38s
        tmrAgent.Interval = randomInterval;
        tmrAgent.Start();

        lock (thisLock)
        {
            OperatingState = MqttWakeupOpstate.Promoting;
        }
    }

    private void PollTask_Promoting()
    {
        SwitchTo_Verify();
    }

    private void SwitchTo_Verify()
    {
        // Breif delay for response  
        tmrAgent.Interval = 100;
        tmrAgent.Start();

        lock (thisLock)
        {
            OperatingState = MqttWakeupOpstate.Verify;
        }
    }
    #endregion


    #region "Verify Role as Master"
    /// <summary>
    /// After the random back-off plus 100 ms, a token that is still 0 means no other client claimed
    /// the role, so this one transmits and becomes Master. Any received token sends it back to
    /// Listener.
    /// </summary>
    private void PollTask_Verify()
    {
        if (_dataCache.SystemStatus.MqttPollRxToken == 0)
        {
            TransmitWakeup();
            SwitchTo_Master();
            return;
        }

        SwitchTo_Listener();
    }

    /// <summary>
    /// Listener: a received token equal to this client's own transmit token triggers promotion.
    /// Master: the client steps down when its own token is 0, or when another active broadcast
    /// carries a different token. In all other states the call has no effect.
    /// </summary>
    public void Acknowledge()
    {
        if (OperatingState == MqttWakeupOpstate.Listener)
        {
            if (_dataCache.SystemStatus.MqttPollRxToken == _mqttService.PollTxToken)
                SwitchTo_Promote();
        }
        else if (OperatingState == MqttWakeupOpstate.Master)
        {
            if (_mqttService.PollTxToken == 0 || (_dataCache.SystemStatus.MqttIsActiveBroadcast && _dataCache.SystemStatus.MqttPollRxToken != _mqttService.PollTxToken))
                SwitchTo_Listener();
        }
    }
    #endregion
}
