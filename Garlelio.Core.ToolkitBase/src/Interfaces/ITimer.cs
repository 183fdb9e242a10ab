/*
 * Disposable timer that raises Tick, with start, stop and two interval setters.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ITimer : IDisposable
    {
        bool Enabled { get; }

        event EventHandler Tick;

        void SetInterval(TimeSpan interval);

        /// <summary>
        /// The int overload carries no unit in its signature, while the TimeSpan overload carries
        /// its own.
        /// </summary>
        void SetInterval(int interval);

        void Start();

        void Stop();
    }
}
