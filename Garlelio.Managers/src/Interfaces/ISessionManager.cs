using System;
using System.Threading.Tasks;

namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// The hub session id and the idle monitor that ends an idle app session.
    /// </summary>
    public interface ISessionManager : IManager
    {
        /// <summary>
        /// Returns the current session id, or a new one when renew is true.
        /// </summary>
        string GetSessionId(bool renew = false);

        /// <summary>
        /// Called when the monitor has seen no activity for the idle time. The monitor stops
        /// before calling it.
        /// </summary>
        Func<Task> TerminateAppIdleSession { get; set; }

        void StartIdleMonitor();

        void StopIdleMonitor();

        /// <summary>
        /// Counts activity: restarts the idle time of a running monitor. A stopped monitor stays
        /// stopped.
        /// </summary>
        void ResetIdleMonitor();
    }
}
