using Garlelio.Core.Communication.MQTT.Hub;
using Garlelio.Managers.Interfaces;
using System;
using System.Threading.Tasks;

namespace Garlelio.Managers
{
    /// <summary>
    /// Session ids come from SessionIdMaker. The idle monitor is a one-shot timer that activity
    /// pushes back; when it runs out the monitor stops and TerminateAppIdleSession is called.
    /// </summary>
    public class SessionManager : ISessionManager
    {
        private readonly object _lock = new object();
        private System.Threading.Timer _idleTimer;

        public Func<Task> TerminateAppIdleSession { get; set; }

        /// <summary>
        /// Time without activity before TerminateAppIdleSession runs. The code names no value, so
        /// it is ten minutes.
        /// </summary>
        public TimeSpan IdleTime { get; set; } = TimeSpan.FromMinutes(10);

        public string GetSessionId(bool renew = false)
        {
            return renew ? SessionIdMaker.Build(true) : SessionIdMaker.SessionID;
        }

        public void StartIdleMonitor()
        {
            lock (_lock)
            {
                _idleTimer?.Dispose();
                System.Threading.Timer timer = null;
                timer = new System.Threading.Timer(_ => OnIdle(timer));
                _idleTimer = timer;
                timer.Change(IdleTime, System.Threading.Timeout.InfiniteTimeSpan);
            }
        }

        public void StopIdleMonitor()
        {
            lock (_lock)
            {
                _idleTimer?.Dispose();
                _idleTimer = null;
            }
        }

        public void ResetIdleMonitor()
        {
            lock (_lock)
            {
                _idleTimer?.Change(IdleTime, System.Threading.Timeout.InfiniteTimeSpan);
            }
        }

        private void OnIdle(System.Threading.Timer timer)
        {
            lock (_lock)
            {
                // A timer replaced or stopped meanwhile no longer counts.
                if (timer == null || timer != _idleTimer)
                {
                    return;
                }
                _idleTimer.Dispose();
                _idleTimer = null;
            }

            TerminateAppIdleSession?.Invoke();
        }
    }
}
