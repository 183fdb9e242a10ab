/*
 * Adapts the current application's MAUI dispatcher timer to the toolkit timer interface, so ticks
 * are raised through that dispatcher. Start attaches an internal handler that re-raises each tick
 * through the public Tick event. Stop detaches it, so Tick subscribers hear nothing while the
 * timer is stopped.
 */
using System;
using Garlelio.Core.ToolkitBase.Interfaces;
using Microsoft.Maui.Dispatching;

namespace BrilaRo.Utils
{
    public class AppTimer : ITimer, IDisposable
    {
        private readonly IDispatcherTimer _timer;

        public AppTimer()
        {
            // Application.Current must already exist at construction; the null-forgiving operator
            // means a missing application throws here.
            _timer = Microsoft.Maui.Controls.Application.Current!.Dispatcher.CreateTimer();
        }

        public bool Enabled => _timer.IsRunning;

        public event EventHandler? Tick;

        public void SetInterval(TimeSpan interval)
        {
            _timer.Interval = interval;
        }

        public void Start()
        {
            // Forwards timer ticks to the current Tick handlers, including those subscribed later.
            _timer.Tick -= OnTimerTick;
            // Removing the handler first means repeated Start calls attach it only once, so each
            // interval raises Tick once.
            _timer.Tick += OnTimerTick;
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Tick -= OnTimerTick;
            _timer.Stop();
        }

        private void OnTimerTick(object? sender, EventArgs e)
        {
            Tick?.Invoke(sender, e);
        }

        public void SetInterval(int interval)
        {
            // The interval is in milliseconds, so 1000 gives a one-second tick.
            _timer.Interval = TimeSpan.FromMilliseconds(interval);
        }

        public void Dispose()
        {

        }
    }
}
