/*
 * Builds a single-column stack of numeric entries and a boolean picker that edit the charge and
 * discharge values of a remote comms setup object. Each entry comes from CreateSetupEntry, which
 * binds its value two-way to a property under RemoteCommsSetup and routes the Return key to a
 * named page command, passing the setup object as parameter. CreateRemoteCommsSettings adds the
 * controls in display order and then assigns each one an auto-height row matching its position.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class RemoteCommsPage : PageBase
{
    /// <summary>
    /// Creates the charge and discharge settings rows.
    /// </summary>
    /// <returns>A grid holding the settings rows.</returns>
    private Grid CreateRemoteCommsSettings()
    {
        var grid = new Grid();

        // The integer argument caps decimal places: amp and volt entries allow one decimal, SoC
        // and VA entries allow none.
        grid.Children.Add(CreateSetupEntry("Charge_Ramp1Amp", "SetRCChargeRamp1Current", 1, true));
        grid.Children.Add(CreateSetupEntry("Charge_LimpAmp", "SetRCChargeLtdChgCurrent", 1, false));
        grid.Children.Add(CreateSetupEntry("Charge_Ramp3Soc", "SetRCChargeRamp3Soc", 0, true));
        grid.Children.Add(CreateSetupEntry("Charge_Ramp2Soc", "SetRCChargeRamp2Soc", 0, true));
        grid.Children.Add(CreateSetupEntry("Charge_Ramp1Soc", "SetRCChargeRamp1Soc", 0, true));
        grid.Children.Add(CreateSetupEntry("Charge_LimpSoc", "SetRCChargeLtdChgSoc", 0, false));

        var remoteTemplatePicker = new PickerBoolean
        {
            WidthRequest = 150,
            IsLeftSelected = false,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Margin = new Thickness(0, 16, 0, 16),
        };
        Grid.SetColumn(remoteTemplatePicker, 1);
        // The template selection is written back to RemoteCommsSetup.RemoteTemplate, while its
        // change command is read from the page's own BindingContext because the source is the
        // page.
        remoteTemplatePicker.SetBinding(PickerBoolean.CurrentSelectionProperty, new Binding("RemoteCommsSetup.RemoteTemplate", BindingMode.TwoWay));
        remoteTemplatePicker.SetBinding(PickerBoolean.SelectedIndexChangedCommandProperty, new Binding("BindingContext.SetRemoteTemplateCommand", source: this));
        remoteTemplatePicker.SetBinding(PickerBoolean.SelectedIndexChangedCommandParameterProperty, "RemoteCommsSetup");
        remoteTemplatePicker.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        grid.Children.Add(remoteTemplatePicker);

        grid.Children.Add(CreateSetupEntry("Charge_NormVolt", "SetRCChargeNormalVoltage", 1, true));
        grid.Children.Add(CreateSetupEntry("Charge_LimpVolt", "SetRCChargeLtdChgVolt", 1, true));

        var chargeNormalValueEntry = CreateSetupEntry("Charge_NormVA", "SetRCChargeNormalValue", 0, true);
        // Of the entries, only the normal charge and discharge VA rows are tied to IsEdit; the
        // other entries carry no IsEnabled binding here.
        chargeNormalValueEntry.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        grid.Children.Add(chargeNormalValueEntry);

        grid.Children.Add(CreateSetupEntry("Charge_LimpVA", "SetRCChargeLtdChgValue", 0, true));

        var dischargeNormalValueEntry = CreateSetupEntry("Discharge_NormVA", "SetRCDischargeNormalValue", 0, true);
        dischargeNormalValueEntry.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        grid.Children.Add(dischargeNormalValueEntry);

        // Row order follows insertion order: twelve children give twelve Auto rows, with the
        // picker at row 6 between the limp SoC and normal volt entries.
        for (var row = 0; row < grid.Children.Count; row++)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Children holds IView items, so the cast is needed to call Grid.SetRow.
            Grid.SetRow((BindableObject)grid.Children[row], row);
        }

        return grid;
    }

    private NumericEntry CreateSetupEntry(string valuePath, string returnCommandPath, int maximumDecimalPlaces, bool centered)
    {
        var entry = new NumericEntry
        {
            MaximumDecimalPlaces = maximumDecimalPlaces,
            MinimumDecimalPlaces = 0,
            ShowClearButton = true,
            Margin = new Thickness(0, 16, 0, 16),
        };
        // Non-centered entries keep the default horizontal layout.
        if (centered)
        {
            entry.HorizontalOptions = LayoutOptions.CenterAndExpand;
        }
        Grid.SetColumn(entry, 1);

        entry.SetBinding(NumericEntry.ValueProperty, new Binding("RemoteCommsSetup." + valuePath, BindingMode.TwoWay));
        entry.SetBinding(NumericEntry.ReturnCommandParameterProperty, "RemoteCommsSetup");
        // Binding to the page with a BindingContext prefix looks up the command on the page's
        // context, not on the entry's.
        entry.SetBinding(NumericEntry.ReturnCommandProperty, new Binding("BindingContext." + returnCommandPath, source: this));

        var numpadTap = new TapGestureRecognizer();
        // Tapping any entry raises ShowNumpadCommand, resolved against the recognizer's inherited
        // binding context.
        numpadTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowNumpadCommand");
        entry.GestureRecognizers.Add(numpadTap);

        return entry;
    }
}
