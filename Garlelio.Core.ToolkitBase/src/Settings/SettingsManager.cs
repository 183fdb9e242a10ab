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
		// Saves the shared WatchMonToolkitSettings instance, the one the app registers and passes in.
		CustomProperties<WatchMonToolkitSettings>.Settings.Save();
	}
	#endregion
}
