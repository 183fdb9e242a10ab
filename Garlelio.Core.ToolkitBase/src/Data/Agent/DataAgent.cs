/*
 * Bundles the authorisation, monitor, watchdog and preset-setup agents into a single object. The
 * constructor fills all four properties, and the public setters allow any of them to be replaced
 * later.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Agent;

namespace Garlelio.Core.ToolkitBase.Data.Agent {
    public class DataAgent : IDataAgent {
        
        public DataAgent(IAuthorisationAgent authorisation, IMonitorAgent monitorAgent, IWatchDogAgent watchDogAgent, IPresetSetupAgent presetSetupAgent) {
            Authorisation = authorisation;
            Monitor = monitorAgent;
            WatchDogAgent = watchDogAgent;
            PresetSetup = presetSetupAgent;
        }

        public IAuthorisationAgent Authorisation { get; set; }
        public IPresetSetupAgent PresetSetup { get; set; }
        public IMonitorAgent Monitor { get; set; }
        public IWatchDogAgent WatchDogAgent { get; set; }
    }
}
