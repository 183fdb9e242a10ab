/*
 * Groups four agent references (watchdog, monitor, authorisation and preset setup) behind settable
 * properties, so one object can carry all of them to the code that needs them.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IDataAgent
    {
        IWatchDogAgent WatchDogAgent { get; set; }
        IMonitorAgent Monitor { get; set; }
        IAuthorisationAgent Authorisation { get; set; }
        IPresetSetupAgent PresetSetup { get; set; }
    }
}
