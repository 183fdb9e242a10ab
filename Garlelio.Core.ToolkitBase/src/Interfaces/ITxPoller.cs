/*
 * Disposable poller with Start/Stop, Pause/Resume and ChangeMode. PollMode, Enabled and Paused are
 * read-only for callers.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ITxPoller : IDisposable
    {
        ClientPollerModes PollMode { get; }

        bool Enabled { get; }

        bool Paused { get; }

        void ChangeMode(ClientPollerModes mode);

        void Pause();

        void Resume();

        void Start();

        void Stop();
    }
}
