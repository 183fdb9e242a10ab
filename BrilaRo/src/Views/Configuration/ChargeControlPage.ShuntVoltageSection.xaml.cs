/*
 * Builds the shunt-voltage part of the charge control page in code. It makes three bordered rows
 * and a lone checkbox, all bound by path strings to the page's inherited binding context. Each
 * button runs ShowNumpadCommand with a NumPadListType that names the value to edit, and its text
 * shows the current setup value. Each row's border turns orange while its highlight property is
 * true, through CreateHighlightTrigger.
 */
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace BrilaRo.Views.Configuration;

public partial class ChargeControlPage : PageBase
{
	/// <summary>
	/// Returns a vertical stack whose rows appear top to bottom in the order of the Add calls
	/// below.
	/// </summary>
	private View CreateShuntVoltageSection()
	{
		var section = new VerticalStackLayout();

		// Shunt voltage high limit and state of charge high limit
		var shuntVoltHiCheck = new CheckBox();
		shuntVoltHiCheck.SetBinding(CheckBox.IsCheckedProperty, "ControlCharge.Status.hasShuntVoltHi");

		// The CommandParameter is passed to ShowNumpadCommand and tells it which limit the numpad
		// edits.
		var shuntVoltHiButton = new Button { CommandParameter = NumPadListType.ChargeShuntHiCutout };
		// nameof yields only "ShowNumpadCommand", so this path resolves at the root of the binding
		// context, beside ControlCharge.
		shuntVoltHiButton.SetBinding(Button.CommandProperty, nameof(ChargeControlPageViewModel.ShowNumpadCommand));
		shuntVoltHiButton.SetBinding(IsEnabledProperty, nameof(ChargeControlPageViewModel.IsEdit));
		shuntVoltHiButton.SetBinding(Button.TextProperty, "ControlCharge.Setup.ShuntVoltHi");

		var shuntVoltLabel = new Label();
		// Shows the live shunt voltage between the two limit buttons; it has no command.
		shuntVoltLabel.SetBinding(Label.TextProperty, "ControlCharge.ShuntVolt");

		var shuntSocHiButton = new Button { CommandParameter = NumPadListType.ChargeSoCHiCutout };
		shuntSocHiButton.SetBinding(Button.CommandProperty, nameof(ChargeControlPageViewModel.ShowNumpadCommand));
		shuntSocHiButton.SetBinding(IsEnabledProperty, nameof(ChargeControlPageViewModel.IsEdit));
		shuntSocHiButton.SetBinding(Button.TextProperty, "ControlCharge.Setup.ShuntSocHi");

		var shuntVoltHiRow = new Border
		{
			Content = new HorizontalStackLayout { shuntVoltHiCheck, shuntVoltHiButton, shuntVoltLabel, shuntSocHiButton }
		};
		shuntVoltHiRow.Triggers.Add(CreateHighlightTrigger("ControlCharge.HighlightShuntVoltHi"));
		section.Add(shuntVoltHiRow);

		// Shunt voltage pause and resume
		var shuntVoltPauseCheck = new CheckBox();
		shuntVoltPauseCheck.SetBinding(CheckBox.IsCheckedProperty, "ControlCharge.Status.hasShuntVoltPause");

		var shuntVoltResumeButton = new Button { CommandParameter = NumPadListType.ChargeShuntHiResume };
		shuntVoltResumeButton.SetBinding(Button.CommandProperty, nameof(ChargeControlPageViewModel.ShowNumpadCommand));
		// Enabled by its own flag on ControlCharge rather than IsEdit, so it can stay disabled in
		// edit mode.
		shuntVoltResumeButton.SetBinding(IsEnabledProperty, "ControlCharge.EditShuntVoltRecover");
		shuntVoltResumeButton.SetBinding(Button.TextProperty, "ControlCharge.Setup.ShuntVoltResume");

		var monitorShuntVoltRecoverCheck = new CheckBox();
		// Only this checkbox in the section binds IsEnabled; the status checkboxes have no such
		// binding.
		monitorShuntVoltRecoverCheck.SetBinding(IsEnabledProperty, nameof(ChargeControlPageViewModel.IsEdit));
		monitorShuntVoltRecoverCheck.SetBinding(CheckBox.IsCheckedProperty, "ControlCharge.MonitorShuntVoltRecover");

		var shuntVoltRecoverRow = new Border
		{
			Content = new HorizontalStackLayout { shuntVoltPauseCheck, shuntVoltResumeButton, monitorShuntVoltRecoverCheck }
		};
		shuntVoltRecoverRow.Triggers.Add(CreateHighlightTrigger("ControlCharge.HighlightShuntVoltRecover"));
		section.Add(shuntVoltRecoverRow);

		// Shunt voltage limp power
		var shuntVoltLimPowerCheck = new CheckBox();
		shuntVoltLimPowerCheck.SetBinding(CheckBox.IsCheckedProperty, "ControlCharge.Status.hasShuntVoltLimPower");

		var shuntVoltLimPowerButton = new Button { CommandParameter = NumPadListType.ChargeShuntLimitedPower };
		shuntVoltLimPowerButton.SetBinding(Button.CommandProperty, nameof(ChargeControlPageViewModel.ShowNumpadCommand));
		// Like the resume button, it follows a per-setting flag instead of IsEdit.
		shuntVoltLimPowerButton.SetBinding(IsEnabledProperty, "ControlCharge.EditLimpPower");
		shuntVoltLimPowerButton.SetBinding(Button.TextProperty, "ControlCharge.Setup.ShuntVoltLimPower");

		var shuntVoltLowPowerRow = new Border
		{
			Content = new HorizontalStackLayout { shuntVoltLimPowerCheck, shuntVoltLimPowerButton }
		};
		shuntVoltLowPowerRow.Triggers.Add(CreateHighlightTrigger("ControlCharge.HighlightShuntVoltLowPower"));
		section.Add(shuntVoltLowPowerRow);

		// Cell temperature low limit
		var cellTempLoCheck = new CheckBox();
		cellTempLoCheck.SetBinding(CheckBox.IsCheckedProperty, "ControlCharge.Status.hasCellTempLo");
		// Added without a Border, so this control gets no highlight trigger.
		section.Add(cellTempLoCheck);

		return section;
	}

	/// <summary>
	/// Returns a new DataTrigger for one Border. When the value at the given path equals true, the
	/// trigger sets the border's stroke to orange, and the stroke reverts once the value changes.
	/// The path resolves against the border's binding context.
	/// </summary>
	private static DataTrigger CreateHighlightTrigger(string path)
	{
		var trigger = new DataTrigger(typeof(Border))
		{
			Binding = new Binding(path),
			Value = true
		};
		trigger.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = Colors.Orange });
		return trigger;
	}
}
