using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings; 

public class SettingsManager : ISettingsManager {
	#region Initializers

	public SettingsManager(IWatchMonToolkitSettings settings) {
		_settings = settings;
	}

	#endregion

	#region Fields

	private IWatchMonToolkitSettings _settings;
	#endregion

	#region Implementation of ISettingsManager

	public void Save() {
		// Saves the shared WatchMonToolkitSettings instance, not the one passed to the
		// constructor.
		CustomProperties<WatchMonToolkitSettings>.Settings.Save();
	}
	#endregion
}
