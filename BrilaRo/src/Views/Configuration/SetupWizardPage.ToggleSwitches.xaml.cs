/*
 * Keeps thirteen setup-wizard toggle controls in step with matching boolean settings on the page
 * view model's SetupWizard object. The constructor builds the XAML, gives each toggle a two-way
 * binding whose property is found by reflection, and then calls AddWizardRows. When a
 * SetupWizardPageViewModel becomes the binding context, each toggle gets a Toggled handler that
 * writes the new value back, and each toggle is set from the current settings. In edit mode, every
 * setting that is already on has its toggle disabled.
 */
using System.Reflection;
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupWizardPage : PageBase
{
    public SetupWizardPage()
    {
        InitializeComponent();
        // Bindings are set only after InitializeComponent, because that call fills the TB_ fields
        // that BindSwitch receives.
        SetBindings();
        AddWizardRows();
    }

    private void SetBindings()
    {
        // Each call links one toggle to the SetupWizardModel property of the same meaning, and
        // nameof keeps the path in step if a property is renamed.
        BindSwitch(TB_RemoteMonitoring, nameof(SetupWizardModel.UpdateRemoteControl));
        BindSwitch(TB_SocLimits, nameof(SetupWizardModel.UpdateSocLimit));
        BindSwitch(TB_Scheduler, nameof(SetupWizardModel.UpdateScheduler));
        BindSwitch(TB_FactorySteps, nameof(SetupWizardModel.FactorySteps));
        BindSwitch(TB_SetTime, nameof(SetupWizardModel.SetTime));
        BindSwitch(TB_MqttTiming, nameof(SetupWizardModel.MqttTiming));
        BindSwitch(TB_MqttDisabled, nameof(SetupWizardModel.MqttDisable));
        BindSwitch(TB_Paid, nameof(SetupWizardModel.Paid));
        BindSwitch(TB_ThermalControl, nameof(SetupWizardModel.UpdateThermalControl));
        BindSwitch(TB_MqttProperties, nameof(SetupWizardModel.MqttProp));
        BindSwitch(TB_MqttProvision, nameof(SetupWizardModel.MqttProvision));
        BindSwitch(TB_Join, nameof(SetupWizardModel.WifiJoin));
        BindSwitch(TB_Forget, nameof(SetupWizardModel.WifiForget));
    }

    /// <summary>
    /// Binds the toggle's IsToggledProperty to the path SetupWizard.&lt;settingName&gt; on the
    /// binding context, so for TB_Paid the path is "SetupWizard.Paid". The path is relative, so it
    /// only resolves once a SetupWizardPageViewModel is the BindingContext.
    /// </summary>
    private static void BindSwitch(BindableObject toggle, string settingName)
    {
        // The parameter is typed only as BindableObject, so the property is looked up as a public
        // static field on the toggle's runtime type or any of its base types.
        var isToggledProperty = toggle.GetType()
            .GetField("IsToggledProperty", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?
            .GetValue(null) as BindableProperty;

        // If no such field exists, or it isn't a BindableProperty, the toggle is left unbound and
        // no error is raised.
        if (isToggledProperty != null)
            toggle.SetBinding(isToggledProperty, new Binding($"{nameof(SetupWizardPageViewModel.SetupWizard)}.{settingName}", BindingMode.TwoWay));
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Any other context, including null, leaves the toggles untouched.
        if (!(BindingContext is SetupWizardPageViewModel viewModel))
            return;

        //setting switch on/off after connecting
        TB_RemoteMonitoring.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.UpdateRemoteControl = isOn; };
        // Each handler checks SetupWizard for null when the toggle fires, not when the handler was
        // attached.
        TB_SocLimits.Toggled += isOn => { if(viewModel?.SetupWizard != null) viewModel.SetupWizard.UpdateSocLimit = isOn; };
        TB_Scheduler.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.UpdateScheduler = isOn; };
        TB_FactorySteps.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.FactorySteps = isOn; };
        TB_SetTime.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.SetTime = isOn; };
        TB_MqttTiming.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.MqttTiming = isOn; };
        TB_MqttDisabled.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.MqttDisable = isOn; };
        TB_Paid.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.Paid = isOn; };
        TB_ThermalControl.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.UpdateThermalControl = isOn; };
        TB_MqttProperties.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.MqttProp = isOn; };
        TB_MqttProvision.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.MqttProvision = isOn; };
        TB_Join.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.WifiJoin = isOn; };
        TB_Forget.Toggled += isOn => { if (viewModel?.SetupWizard != null) viewModel.SetupWizard.WifiForget = isOn; };

        //setting switch initial state when opening page
        TB_RemoteMonitoring.IsToggled = viewModel.SetupWizard.UpdateRemoteControl;
        // These assignments run after the handlers are attached, so the toggles open showing the
        // settings the view model already holds.
        TB_SocLimits.IsToggled = viewModel.SetupWizard.UpdateSocLimit;
        TB_Scheduler.IsToggled = viewModel.SetupWizard.UpdateScheduler;
        TB_FactorySteps.IsToggled = viewModel.SetupWizard.FactorySteps;
        TB_SetTime.IsToggled = viewModel.SetupWizard.SetTime;
        TB_MqttTiming.IsToggled = viewModel.SetupWizard.MqttTiming;
        TB_MqttDisabled.IsToggled = viewModel.SetupWizard.MqttDisable;
        TB_Paid.IsToggled = viewModel.SetupWizard.Paid;
        TB_ThermalControl.IsToggled = viewModel.SetupWizard.UpdateThermalControl;
        TB_MqttProperties.IsToggled = viewModel.SetupWizard.MqttProp;
        TB_MqttProvision.IsToggled = viewModel.SetupWizard.MqttProvision;
        TB_Join.IsToggled = viewModel.SetupWizard.WifiJoin;
        TB_Forget.IsToggled = viewModel.SetupWizard.WifiForget;

        if (BindingContext is SetupWizardPageViewModel {IsEdit: true} viewModel1)
        {
            // In edit mode, a setting that is on has its toggle disabled, and one that is off
            // stays enabled. For example, UpdateSocLimit true leaves TB_SocLimits switched on and
            // locked.
            var data = viewModel1.SetupWizard;
            //disable underlying switch changing when modify a setting(Wifi, Soc limits, dur
            TB_RemoteMonitoring.IsEnabled = !data.UpdateRemoteControl;
            TB_SocLimits.IsEnabled = !data.UpdateSocLimit;
            TB_Scheduler.IsEnabled = !data.UpdateScheduler;
            TB_FactorySteps.IsEnabled = !data.FactorySteps;
            TB_SetTime.IsEnabled = !data.SetTime;
            TB_MqttTiming.IsEnabled = !data.MqttTiming;
            TB_MqttDisabled.IsEnabled = !data.MqttDisable;
            TB_Paid.IsEnabled = !data.Paid;
            TB_ThermalControl.IsEnabled = !data.UpdateThermalControl;
            TB_MqttProperties.IsEnabled = !data.MqttProp;
            TB_MqttProvision.IsEnabled = !data.MqttProvision;
            TB_Join.IsEnabled = !data.WifiJoin;
            TB_Forget.IsEnabled = !data.WifiForget;

        }


    }
}
