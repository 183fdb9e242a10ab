/*
 * Drives a timer-paced state machine that picks which CmdRequestTypes value to hand to RequestInfo
 * on each tick. Start puts it in Acquire mode, which polls at the slowest interval until _stats
 * reports a connection. Setup then walks through 31 request types once, Running repeats CellMon
 * requests, and Verbose cycles through nested counters until the mode is changed from outside. The
 * four ushort counters are shared by the step methods and are zeroed by every ChangeMode call, so
 * each mode starts its sequence from the top. A busy flag under a lock keeps a tick from running
 * while the previous one is still in progress.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Poller;

public class UsbSlipTxPoller : IUsbSlipTxPoller
{

    private readonly ITimer _timer;
    private readonly IConnectionMsgHeader _stats;
    /// <summary>
    /// Set while a tick is being processed; read and written only under _thisLock.
    /// </summary>
    private bool _isBusy;

    /// <summary>
    /// Step counters: _stepA drives Setup and the innermost Verbose level, _stepB is both the
    /// Running countdown and the second Verbose level, and _stepC and _stepD are the outer Verbose
    /// levels.
    /// </summary>
    private ushort _stepA;
    private ushort _stepB;
    private ushort _stepC;
    private ushort _stepD;
    private readonly object _thisLock = new();

    /// <summary>
    /// The constructor only sets the mode, a 20 interval and the tick handler. It does not start
    /// the timer, and it bypasses ChangeMode, so the Acquire interval of 250 is applied only once
    /// Start is called.
    /// </summary>
    public UsbSlipTxPoller(ITimer timer, IConnectionMsgHeader stats)
    {
        _timer = timer;
        _stats = stats;

        PollMode = ClientPollerModes.Acquire;

        _timer.SetInterval(20);
        _timer.Tick += TimerOnTick;
    }

    public ClientPollerModes PollMode { get; private set; }

    public bool Enabled => _timer.Enabled;

    public bool Paused { get; private set; }

    /// <summary>
    /// Zeroing the counters is what makes the next tick of the new mode hit case 1. This is also
    /// called from inside ticks, for example when Setup finishes and switches to Running.
    /// </summary>
    public void ChangeMode(ClientPollerModes mode)
    {
        PollMode = mode;
        _stepA = 0;
        _stepB = 0;
        _stepC = 0;
        _stepD = 0;

        // Acquire polls every 250, Setup every 50, and Running, Verbose or any other mode every
        // 20.
        switch (mode)
        {
            case ClientPollerModes.Acquire:
                _timer.SetInterval(250);
                break;
            case ClientPollerModes.Setup:
                _timer.SetInterval(50);
                break;
            default:
                _timer.SetInterval(20);
                break;
        }
    }

    /// <summary>
    /// While Paused is set, Start is ignored until Resume or Stop clears it.
    /// </summary>
    public void Pause()
    {
        Paused = true;
        if (Enabled)
            _timer.Stop();
    }

    /// <summary>
    /// Restarts the timer without calling ChangeMode, so the mode and counters carry on where they
    /// stopped. It starts the timer even if Start was never called.
    /// </summary>
    public void Resume()
    {
        Paused = false;
        if (!Enabled) _timer.Start();
    }

    public void Start()
    {
        // Returning here leaves the mode and counters untouched.
        if (Paused)
            return;

        ChangeMode(ClientPollerModes.Acquire);

        // Any exception from starting the timer is swallowed, so callers can only detect a failed
        // start through Enabled.
        try
        {
            _timer.Start();
        }
        catch
        {
            // Ignore
        }
    }

    public void Stop()
    {
        // Clearing Paused here keeps a later Start from being ignored.
        Paused = false;
        _timer.Stop();
    }

    public void Dispose()
    {
    }


    private void TimerOnTick(object sender, EventArgs e)
    {
        try
        {
            // Only the check-and-set is locked, so the step work runs outside the lock. A tick
            // that arrives while busy is dropped, not queued.
            lock (_thisLock)
            {
                // If we already are busy, ignore timer tick
                if (_isBusy)
                    return;

                // Else mark it busy
                _isBusy = true;
            }

            // A PollMode outside these four cases leaves the tick doing nothing.
            switch (PollMode)
            {
                case ClientPollerModes.Acquire:
                    Process_StepAcquire();
                    break;

                case ClientPollerModes.Setup:
                    Process_StepSetup();
                    break;

                case ClientPollerModes.Running:
                    Process_StepCellmon();
                    break;

                case ClientPollerModes.Verbose:
                    TxPoller_Verbose_StepA();
                    break;
            }
        }
        catch (Exception)
        {
            // ignored
        }
        finally
        {
            // This runs even after the swallowed exception above. Without it, every later tick
            // would return early and polling would stall.
            lock (_thisLock)
            {
                _isBusy = false;
            }
        }
    }

    private void RequestInfo(CmdRequestTypes cmdRequest)
    {
    }

    /// <summary>
    /// Acquire re-checks the connection on every tick. Until it is connected, it asks for Product
    /// each time.
    /// </summary>
    private void Process_StepAcquire()
    {
        if (_stats.Connected)
            ChangeMode(ClientPollerModes.Setup);
        else
            RequestInfo(CmdRequestTypes.Product);
    }

    /// <summary>
    /// Each tick advances _stepA by one and issues one request, so Setup takes 31 ticks. On the
    /// 32nd tick the default case switches to Running, which zeroes _stepA again.
    /// </summary>
    private void Process_StepSetup()
    {
        _stepA++;

        switch (_stepA)
        {
            case 1:
                RequestInfo(CmdRequestTypes.Product);
                break;

            case 2:
                RequestInfo(CmdRequestTypes.Firmware);
                break;

            case 3:
                RequestInfo(CmdRequestTypes.BmsNumCells);
                break;

            case 4:
                RequestInfo(CmdRequestTypes.Capacity);
                break;

            case 5:
                RequestInfo(CmdRequestTypes.OCV);
                break;

            case 6:
                RequestInfo(CmdRequestTypes.mACellHi);
                break;

            case 7:
                RequestInfo(CmdRequestTypes.mACellLo);
                break;

            case 8:
                RequestInfo(CmdRequestTypes.mVCellHi);
                break;

            case 9:
                RequestInfo(CmdRequestTypes.mVCellLo);
                break;

            case 10:
                RequestInfo(CmdRequestTypes.NumMons);
                break;

            case 11:
                RequestInfo(CmdRequestTypes.BalanceConfig);
                break;

            case 12:
                RequestInfo(CmdRequestTypes.TempThresh);
                break;

            case 13:
                RequestInfo(CmdRequestTypes.MPPTypes);
                break;

            case 14:
                RequestInfo(CmdRequestTypes.ConfigFlags);
                break;

            case 15:
                RequestInfo(CmdRequestTypes.UbiquitousNodeIDLo);
                break;

            case 16:
                RequestInfo(CmdRequestTypes.ProtectionThresholdhWarningMask);
                break;

            case 17:
                RequestInfo(CmdRequestTypes.ProtectionThresholdClearMask);
                break;

            case 18:
                RequestInfo(CmdRequestTypes.UnitVolts);
                break;

            case 19:
                RequestInfo(CmdRequestTypes.UnitTemps);
                break;

            case 20:
                RequestInfo(CmdRequestTypes.UnitAmps);
                break;

            case 21:
                RequestInfo(CmdRequestTypes.NominalVoltage);
                break;

            case 22:
                RequestInfo(CmdRequestTypes.BalanceThreshold);
                break;

            case 23:
                RequestInfo(CmdRequestTypes.CmdProtectionTypesFilter);
                break;

            case 24:
                RequestInfo(CmdRequestTypes.SOC);
                break;

            case 25:
                RequestInfo(CmdRequestTypes.ChargePower);
                break;

            case 26:
                RequestInfo(CmdRequestTypes.IntTemp);
                break;

            case 27:
                RequestInfo(CmdRequestTypes.App_UserSpaceDefault);
                break;

            case 28:
                RequestInfo(CmdRequestTypes.Events);
                break;

            case 29:
                RequestInfo(CmdRequestTypes.Measured_Volt);
                break;

            case 30:
                RequestInfo(CmdRequestTypes.Measured_Temp);
                break;

            case 31:
                RequestInfo(CmdRequestTypes.Measured_Amps);
                break;

            default:
                ChangeMode(ClientPollerModes.Running);
                break;
        }
    }

    /// <summary>
    /// ChangeMode leaves _stepB at 0, so the first decrement wraps the unsigned counter to 65535.
    /// It then reaches 0 on the 65536th Running tick, and only then does the mode move to Verbose.
    /// </summary>
    private void Process_StepCellmon()
    {
        RequestInfo(CmdRequestTypes.CellMon);
        _stepB--;
        if (_stepB == 0)
            ChangeMode(ClientPollerModes.Verbose);
    }

    /// <summary>
    /// Ticks 1 to 3 request ChargePower, CellMon and CellMon. Tick 4 advances the next level
    /// instead, so the Verbose sequence repeats every four ticks at this level.
    /// </summary>
    private void TxPoller_Verbose_StepA()
    {
        _stepA++;

        switch (_stepA)
        {
            case 1:
                RequestInfo(CmdRequestTypes.ChargePower);
                break;

            case 2:
                RequestInfo(CmdRequestTypes.CellMon);
                break;

            case 3:
                RequestInfo(CmdRequestTypes.CellMon);
                break;

            default:
                // The reset follows the call, so the next tick starts again at case 1. It affects
                // only _stepA.
                TxPoller_Verbose_StepB();
                _stepA = 0;
                break;
        }
    }

    /// <summary>
    /// Called once every 4 ticks. Four requests are issued, and the 5th call hands over to the C
    /// level, so C runs once every 20 ticks.
    /// </summary>
    private void TxPoller_Verbose_StepB()
    {
        _stepB++;

        switch (_stepB)
        {
            case 1:
                RequestInfo(CmdRequestTypes.UnitVolts);
                break;

            case 2:
                RequestInfo(CmdRequestTypes.UnitTemps);
                break;

            case 3:
                RequestInfo(CmdRequestTypes.Capacity);
                break;

            case 4:
                RequestInfo(CmdRequestTypes.NominalVoltage);
                break;

            default:
                TxPoller_Verbose_StepC();
                _stepB = 0;
                break;
        }
    }

    /// <summary>
    /// Two requests are issued, and the 3rd call hands over to the D level, so D runs once every 60
    /// ticks.
    /// </summary>
    private void TxPoller_Verbose_StepC()
    {
        _stepC++;

        switch (_stepC)
        {
            case 1:
                RequestInfo(CmdRequestTypes.Firmware);
                break;

            case 2:
                RequestInfo(CmdRequestTypes.BalanceThreshold);
                break;

            default:
                TxPoller_Verbose_StepD();
                _stepC = 0;
                break;
        }
    }

    /// <summary>
    /// Unlike the other levels, the default case here still issues a request before resetting. That
    /// gives a 20-call cycle, so one full pass through this list spans 20 × 60 = 1200 ticks.
    /// </summary>
    private void TxPoller_Verbose_StepD()
    {
        _stepD++;

        switch (_stepD)
        {
            case 1:
                RequestInfo(CmdRequestTypes.BmsNumCells);
                break;

            case 2:
                RequestInfo(CmdRequestTypes.OCV);
                break;

            case 3:
                RequestInfo(CmdRequestTypes.mACellHi);
                break;

            case 4:
                RequestInfo(CmdRequestTypes.mACellLo);
                break;

            case 5:
                RequestInfo(CmdRequestTypes.MPPTypes);
                break;

            case 6:
                RequestInfo(CmdRequestTypes.mVCellLo);
                break;

            case 7:
                RequestInfo(CmdRequestTypes.NumMons);
                break;

            case 8:
                RequestInfo(CmdRequestTypes.BalanceConfig);
                break;

            case 9:
                RequestInfo(CmdRequestTypes.TempThresh);
                break;

            case 10:
                RequestInfo(CmdRequestTypes.UbiquitousNodeIDLo);
                break;

            case 11:
                RequestInfo(CmdRequestTypes.ProtectionThresholdhWarningMask);
                break;

            case 12:
                RequestInfo(CmdRequestTypes.mVCellHi);
                break;

            case 13:
                RequestInfo(CmdRequestTypes.SOC);
                break;

            case 14:
                RequestInfo(CmdRequestTypes.ConfigFlags);
                break;

            case 15:
                RequestInfo(CmdRequestTypes.App_UserSpaceDefault);
                break;

            case 16:
                RequestInfo(CmdRequestTypes.Events);
                break;

            case 17:
                RequestInfo(CmdRequestTypes.Measured_Volt);
                break;

            case 18:
                RequestInfo(CmdRequestTypes.Measured_Temp);
                break;

            case 19:
                RequestInfo(CmdRequestTypes.Measured_Amps);
                break;

            default:
                RequestInfo(CmdRequestTypes.UnitAmps);
                _stepD = 0;
                break;
        }
    }
}
