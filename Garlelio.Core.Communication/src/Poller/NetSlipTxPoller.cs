/*
 * Drives a one-way request cycle from a timer: each tick reads the link state from the connection
 * stats, may switch mode, and sends at most one request through the sender proxy. Losing the link
 * at any point returns the poller to Acquire, so the setup records are asked for again after every
 * reconnect. ChangeMode resets the setup index and the tick interval together. Pause and Resume
 * keep the current mode, while Stop and Start restart from Acquire.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Poller;

/// <summary>
/// Request poller for the UDP link, on the pattern of the USB poller: Acquire waits for the link,
/// SetupRelated asks once for each setup record, then CellmonInfo asks for the live status every
/// tick. Each tick sends at most one request.
/// </summary>
public class NetSlipTxPoller : INetSlipTxPoller
{
    /// <summary>
    /// Sent in this order, one per 250 ms tick, so the 15 records take about 3.75 s.
    /// </summary>
    private static readonly CmdRequestTypes[] SetupRequests =
    {
        CmdRequestTypes.SystemSetupInfo,
        CmdRequestTypes.CellGroupSetupInfo,
        CmdRequestTypes.ShuntSetupInfo,
        CmdRequestTypes.CommsChSetupInfo,
        CmdRequestTypes.ExpansionSetupInfo,
        CmdRequestTypes.TimeSyncSetupInfo,
        CmdRequestTypes.CriticalSetupInfo,
        CmdRequestTypes.ChargeSetupInfo,
        CmdRequestTypes.DischgSetupInfo,
        CmdRequestTypes.ThermalSetupInfo,
        CmdRequestTypes.RemoteSetupInfo,
        CmdRequestTypes.SchedulerASetupInfo,
        CmdRequestTypes.StripCycleSetupInfo,
        CmdRequestTypes.SchedulerBSetupInfo,
        CmdRequestTypes.SocLimitSetupInfo,
    };

    private readonly ITimer _timer;
    private readonly IConnectionMsgHeader _stats;
    private readonly ISenderProxy _cmdTx;
    private readonly object _thisLock = new();
    /// <summary>
    /// With the lock, makes a tick that arrives while another is running return at once; it is
    /// dropped, not queued.
    /// </summary>
    private bool _isBusy;
    /// <summary>
    /// Index of the next entry in SetupRequests; reset to 0 by every ChangeMode.
    /// </summary>
    private int _step;

    public NetSlipTxPoller(ITimer timer, IConnectionMsgHeader stats, ISenderProxy cmdTx)
    {
        _timer = timer;
        _stats = stats;
        _cmdTx = cmdTx;
        PollMode = ClientPollerModes.Acquire;
        // The constructor only sets up the timer; polling begins with Start.
        _timer.SetInterval(1000);
        _timer.Tick += TimerOnTick;
    }

    public ClientPollerModes PollMode { get; private set; }

    public bool Enabled => _timer.Enabled;

    public bool Paused { get; private set; }

    public void ChangeMode(ClientPollerModes mode)
    {
        PollMode = mode;
        // Resetting here means each entry into SetupRelated begins with the first record.
        _step = 0;
        _timer.SetInterval(mode == ClientPollerModes.SetupRelated ? 250 : 1000);
    }

    public void Pause()
    {
        // Set even when the timer is not running, which makes a later Start do nothing until
        // Resume or Stop clears it.
        Paused = true;
        if (Enabled)
            _timer.Stop();
    }

    /// <summary>
    /// Carries on in the current mode; a poller that was never started stays stopped.
    /// </summary>
    public void Resume()
    {
        bool wasPaused = Paused;
        Paused = false;
        if (wasPaused && !Enabled)
            _timer.Start();
    }

    public void Start()
    {
        if (Paused)
            return;

        // Always restarts from Acquire, so the full setup pass is repeated.
        ChangeMode(ClientPollerModes.Acquire);
        _timer.Start();
    }

    public void Stop()
    {
        // Clearing Paused lets the next Start run.
        Paused = false;
        _timer.Stop();
    }

    public void Dispose()
    {
        // Unhooked before disposal so no tick reaches a disposed poller.
        _timer.Tick -= TimerOnTick;
        _timer.Dispose();
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        lock (_thisLock)
        {
            if (_isBusy)
                return;
            _isBusy = true;
        }

        try
        {
            if (!_stats.Connected)
            {
                if (PollMode != ClientPollerModes.Acquire)
                    ChangeMode(ClientPollerModes.Acquire);
            }
            else if (PollMode == ClientPollerModes.Acquire)
            {
                // This tick sends nothing; the first setup request goes out on the next tick, 250
                // ms later.
                ChangeMode(ClientPollerModes.SetupRelated);
            }
            else if (PollMode == ClientPollerModes.SetupRelated)
            {
                // The index advances before the check: after the 15th request _step is 15, the
                // mode becomes CellmonInfo, and the first live request goes out a tick later. A
                // request that throws is not retried.
                _cmdTx.RequestInfo(SetupRequests[_step++]);
                if (_step >= SetupRequests.Length)
                    ChangeMode(ClientPollerModes.CellmonInfo);
            }
            else
            {
                _cmdTx.RequestInfo(CmdRequestTypes.LiveDisplayInfo);
            }
        }
        catch (Exception)
        {
            // one failed request does not stop polling
        }
        finally
        {
            // Cleared in finally so a throwing tick cannot block every later tick.
            lock (_thisLock)
                _isBusy = false;
        }
    }
}
