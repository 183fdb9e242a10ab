/*
 * Exposes the broker, data cache, settings and settings manager shared by a client, plus a Setup
 * call.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Interfaces
{
    public interface IClientContext
    {
        IConnectionBroker Broker { get; }
        IDataCache Data { get; }
        IWatchMonToolkitSettings Settings { get; }
        ISettingsManager SettingsManager { get; }

        void Setup();
    }
}
