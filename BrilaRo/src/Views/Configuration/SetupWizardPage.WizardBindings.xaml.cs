/*
 * Creates the MAUI bindings for the setup wizard page's controls, with paths resolved against the
 * page's binding context. Properties of the wizard model are reached through a shared helper that
 * prefixes the path with the view model's SetupWizard member. The edit flag and the selected tab
 * bind straight to view-model members. Each method returns a new Binding on every call.
 */
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class SetupWizardPage 
    : PageBase
{
    /// <summary>
    /// Joins the member name onto the SetupWizard prefix, so "CanbusMode" yields the path
    /// "SetupWizard.CanbusMode"; nameof keeps both segments tied to real members at compile time.
    /// </summary>
    private static Binding WizardBinding(string property)
        => new Binding($"{nameof(SetupWizardPageViewModel.SetupWizard)}.{property}");

    #region Buttons
    private static Binding EditBinding()
        => new Binding(nameof(SetupWizardPageViewModel.IsEdit));
    #endregion
    #region Entry
    private static Binding NomCapacityBinding()
        => WizardBinding(nameof(SetupWizardModel.NomCapacity_mAh));
    #endregion
    #region picker
    private static Binding CanbusModeBinding()
        => WizardBinding(nameof(SetupWizardModel.CanbusMode));
    #endregion
    /// <summary>
    /// Bypasses the wizard prefix, so the path stays one level deep: "SelectedTab".
    /// </summary>
    private static Binding SelectedTabBinding()
        => new Binding(nameof(SetupWizardPageViewModel.SelectedTab));
    #region switch
    /// <summary>
    /// Each update flag has its own binding method.
    /// </summary>
    private static Binding UpdateSystemSetupBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateSystemSetup));

    private static Binding UpdateCellGroupBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateCellGroup));

    private static Binding UpdateShuntSetupBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateShuntSetup));

    private static Binding UpdateExpansionBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateExpansion));

    private static Binding UpdateIntegrationBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateIntegration));

    private static Binding UpdateTimeSyncBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateTimeSync));

    private static Binding UpdateCriticalControlBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateCriticalControl));

    private static Binding UpdateChargeControlBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateChargeControl));

    private static Binding UpdateDischargeControlBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateDischargeControl));

    private static Binding UpdateThermalControlBinding()
        => WizardBinding(nameof(SetupWizardModel.UpdateThermalControl));
    #endregion
}
