using System;
using Garlelio.Core.ToolkitBase.Interfaces;
using Microsoft.Maui.Dispatching;

namespace BrilaRo.Utils
{
    /// <summary>
    /// Wraps a dispatcher timer, so Tick is raised on the dispatcher of the current application.
    /// </summary>
    public class AppTimer : ITimer, IDisposable
    {
        private readonly IDispatcherTimer _timer;

        public AppTimer()
        {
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
            // Adds the Tick delegate as it is when Start runs; handlers subscribed later are not
            // attached.
            _timer.Tick += this.Tick;
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Tick -= this.Tick;
            _timer.Stop();
        }

        public void SetInterval(int interval)
        {
            // The interval is given in milliseconds, so 1000 means one second.
            _timer.Interval = TimeSpan.FromMilliseconds(interval);
        }

        public void Dispose()
        {

        }
    }
}
