/*
 * Lifecycle contract for a command scheduler, with Start and Stop, Pause and Resume, and a
 * heartbeat check that returns a bool.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICmdScheduler {
    void Start();
    void Stop();
    void Pause();
    void Resume();

    bool HasRecentHeatbeat();
}
