/*
 * Builds the page from two injected view models, binding the page to one and its hidden
 * DeviceSettings element to the other.
 */
using System.Diagnostics;
using BrilaRo.ViewModels.Devices;

namespace BrilaRo.Views;

public partial class DeviceCellVoltagesPage : PageBase
{
	[global::Microsoft.Maui.Controls.Internals.Preserve(Conditional = true)]
	public DeviceCellVoltagesPage(DeviceCellVoltagePageViewModel viewModel, DeviceSettingsPageViewModel deviceSettingsPageViewModel)
	{
		// Must run first, because it creates the DeviceSettings element used below.
		InitializeComponent();
		BindingContext = viewModel;
		// This explicit context overrides the one DeviceSettings would inherit from the page.
		DeviceSettings.BindingContext = deviceSettingsPageViewModel;
		DeviceSettings.IsVisible = false;
	}
}
