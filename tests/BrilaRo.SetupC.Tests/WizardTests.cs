using BrilaRo.ViewModels.Configuration;
using ConsoleHost;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;
using Microsoft.Extensions.DependencyInjection;

namespace BrilaRo.SetupC.Tests;

/// <summary>
/// The setup wizard (opened from the wizard-required status icon) runs its stages against the device stand-in:
/// each area's preset is written, read back and compared, and the run ends with the summary.
/// </summary>
[Collection("app")]
public class WizardTests(AppFixture app)
{
    const ushort Thermal = 0x5233;

    [Fact]
    public void Wizard_runs_its_stages_and_the_device_holds_the_presets()
    {
        var services = ConsolePlatform.App.Services;
        var vm = AppFixture.Open<SetupWizardPageViewModel>(MenuSubItemType.SetupWizard,
            v => v.SetupWizard.LastNodeID != 0);
        ConsolePlatform.Invoke(() => vm.SaveCommand.Execute(null));
        AppFixture.Until(() => vm.ShowSummary, 90, "the wizard shows its summary");

        Assert.True(vm.StatusMessage == AppResources.Lbl_MessageConfigSavedOk, $"errors: {vm.ErrorMessages}");
        Assert.Contains(WikiResources.Wizard_Stage9, vm.OkMessages);
        var preset = services.GetRequiredService<IPresetSetupAgent>().ControlThermal();
        Assert.Equal((byte)preset.ControlModeCool, app.Device.Record(Thermal)[21]);
    }
}
