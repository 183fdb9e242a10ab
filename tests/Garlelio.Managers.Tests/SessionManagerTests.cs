/*
 * Checks SessionManager's idle timer through the TerminateAppIdleSession callback. Resets keep the
 * callback from firing, and it fires once the idle time passes with no activity. A stopped monitor
 * stays quiet even after a reset.
 */
using Garlelio.Managers;

namespace Garlelio.Managers.Tests;

public class SessionManagerTests
{
    [Fact]
    public async Task IdleMonitorTerminatesOnlyAfterTheIdleTimeWithoutActivity()
    {
        var terminated = new TaskCompletionSource<DateTime>(TaskCreationOptions.RunContinuationsAsynchronously);
        // IdleTime is 1.5 s and resets come every 100 ms, so no gap during the two-second loop
        // reaches the limit.
        var manager = new SessionManager { IdleTime = TimeSpan.FromMilliseconds(1500) };
        manager.TerminateAppIdleSession = () => { terminated.TrySetResult(DateTime.UtcNow); return Task.CompletedTask; };

        manager.StartIdleMonitor();
        // Activity every 100 ms for two seconds keeps the session alive.
        for (int i = 0; i < 20; i++)
        {
            await Task.Delay(100);
            manager.ResetIdleMonitor();
        }
        Assert.False(terminated.Task.IsCompleted);

        var lastActivity = DateTime.UtcNow;
        var done = await Task.WhenAny(terminated.Task, Task.Delay(5000));
        Assert.Same(terminated.Task, done);
        // At least 1.4 s must pass between the last reset and termination; the check is 100 ms
        // below IdleTime to allow for timer slack.
        Assert.True(await terminated.Task - lastActivity >= TimeSpan.FromMilliseconds(1400));
    }

    [Fact]
    public async Task StoppedIdleMonitorDoesNotTerminateAndResetDoesNotRestartIt()
    {
        int calls = 0;
        // With a 100 ms idle time and a 400 ms wait, a live timer would have had time to fire, so
        // zero calls shows that Stop held and Reset did not restart the timer.
        var manager = new SessionManager { IdleTime = TimeSpan.FromMilliseconds(100) };
        // Interlocked, because the callback may run on a timer thread.
        manager.TerminateAppIdleSession = () => { System.Threading.Interlocked.Increment(ref calls); return Task.CompletedTask; };

        manager.StartIdleMonitor();
        manager.StopIdleMonitor();
        manager.ResetIdleMonitor();
        await Task.Delay(400);

        Assert.Equal(0, calls);
    }
}
