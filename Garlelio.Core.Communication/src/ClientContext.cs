using Garlelio.Core.Communication.Interfaces;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication
{
    /// <summary>
    /// The communication layer's shared broker, data cache and settings.
    /// </summary>
    public class ClientContext : IClientContext
    {
        public ClientContext(IConnectionBroker broker, IDataCache data, IWatchMonToolkitSettings settings, ISettingsManager settingsManager)
        {
            Broker = broker;
            Data = data;
            Settings = settings;
            SettingsManager = settingsManager;
        }

        public IConnectionBroker Broker { get; }
        public IDataCache Data { get; }
        public IWatchMonToolkitSettings Settings { get; }
        public ISettingsManager SettingsManager { get; }

        /// <summary>
        /// Clears the cache and applies the saved connection mode.
        /// </summary>
        public void Setup()
        {
            Data.Reset();
            Broker.RefreshConnection();
        }
    }
}
