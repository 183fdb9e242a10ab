/*
 * Wires the state-of-charge limit entries to their data through MAUI bindings whose paths resolve
 * against each entry's binding context. Root-level properties are named with nameof on
 * StateOfChargeControlPageViewModel. Nested values under SocLimit are reached by string paths.
 * Each numeric threshold entry gets the same three bindings: a numpad command, the shared IsEdit
 * flag and its own value.
 */
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class StateOfChargeControlPage : PageBase
{
	/// <summary>
	/// The SoC-limit entries' bindings; the named entries exist only after InitializeComponent,
	/// so the constructor calls this after it.
	/// </summary>
	private void InitSocLimitBindings()
	{
		#region Soc limit
		// The enable picker's selection tracks IsEdit two-way, the same flag that every threshold
		// entry below binds. A change here therefore reaches all of them.
		SocLimitingEnableEntry.SetBinding(LabelPickerView.SelectionProperty, nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.TwoWay);
		//SocLimitingEnableEntry 

		//MonitorSoc4
		MonitorSoc4Entry.SetBinding(LabelPickerView.SelectionProperty, "SocLimit.Setup.MonitorSoc4", BindingMode.TwoWay);
		//MonitorSoc4

		// ShuntSocLoCutout4
		ShuntSocLoCutout4Entry.SetBinding(LabelPickerView.PickerProperty, nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand), BindingMode.OneWay);
		// Every threshold entry binds Selection to the same IsEdit source. Edit state is shared
		// across the page, not kept per entry.
		ShuntSocLoCutout4Entry.SetBinding(LabelPickerView.SelectionProperty, nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.TwoWay);
		// String paths are not checked by the compiler. Renaming a property under SocLimit.Setup
		// makes this binding stop updating without an error.
		ShuntSocLoCutout4Entry.SetBinding(LabelPickerView.LabelContentProperty, "SocLimit.Setup.ShuntSocLoCutout4", BindingMode.TwoWay);
		// ShuntSocLoCutout4

		// ShuntSocLo4
		ShuntSocLo4Entry.SetBinding(LabelPickerView.PickerProperty, nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand), BindingMode.OneWay);
		ShuntSocLo4Entry.SetBinding(LabelPickerView.SelectionProperty, nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.TwoWay);
		ShuntSocLo4Entry.SetBinding(LabelPickerView.LabelContentProperty, "SocLimit.Setup.ShuntSocLo4", BindingMode.TwoWay);
		// ShuntSocLo4

		// ShuntSocHiCutout4
		ShuntSocHiCutout4Entry.SetBinding(LabelPickerView.PickerProperty, nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand), BindingMode.OneWay);
		ShuntSocHiCutout4Entry.SetBinding(LabelPickerView.SelectionProperty, nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.TwoWay);
		ShuntSocHiCutout4Entry.SetBinding(LabelPickerView.LabelContentProperty, "SocLimit.Setup.ShuntSocHiCutout4", BindingMode.TwoWay);
		// ShuntSocHiCutout4

		// ShuntSocHi4
		ShuntSocHi4Entry.SetBinding(LabelPickerView.PickerProperty, nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand), BindingMode.OneWay);
		ShuntSocHi4Entry.SetBinding(LabelPickerView.SelectionProperty, nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.TwoWay);
		ShuntSocHi4Entry.SetBinding(LabelPickerView.LabelContentProperty, "SocLimit.Setup.ShuntSocHi4", BindingMode.TwoWay);
		// ShuntSocHi4

		// ShuntSoCText
		ShuntSoCTextEntry.SetBinding(LabelPickerView.LabelContentProperty, "SocLimit.ShuntSoCText", BindingMode.TwoWay);
		// ShuntSoCText

		DeviceConnectedEntry.SetBinding(LabelPickerView.SelectionProperty, nameof(StateOfChargeControlPageViewModel.DeviceConnected), BindingMode.TwoWay);

		// DeviceTime comes from a root-level property, while CollectRxTime below reads the nested
		// SocLimit.Status object. The two times come from different sources.
		DeviceTimeEntry.SetBinding(LabelPickerView.LabelDateTimeProperty, nameof(StateOfChargeControlPageViewModel.DeviceTime), BindingMode.TwoWay);

		// This status timestamp uses the same LabelDateTime property as the device time above.
		CollectRxTimeEntry.SetBinding(LabelPickerView.LabelDateTimeProperty, "SocLimit.Status.CollectRxTime", BindingMode.TwoWay);
		#endregion

	}
}
