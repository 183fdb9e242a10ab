/*
 * Init, start and stop a status watch, then query or clear missing status.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IWatchDogAgent
    {
        void Init();

        void Start();

        void Stop();

        void ClearStatus();

        bool HasMissingStatus();
    }
}
