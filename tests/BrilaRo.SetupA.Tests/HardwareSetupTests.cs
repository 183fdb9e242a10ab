using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using BrilaRo.ViewModels.Dialogs;
using System.Globalization;
using ConsoleHost;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload.RX;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace BrilaRo.SetupA.Tests;

/// <summary>
/// The hardware setup pages edited and saved through their view models (numpad and picker dialogs, Save) against the
/// device stand-in; each checks the stand-in's own record afterwards, read with the app's parser.
/// </summary>
[Collection("app")]
public class HardwareSetupTests(AppFixture app)
{
    static IDataCache Read(Action<byte[], IDataCache> parse, byte[] record)
    {
        var cache = new DataCache();
        parse(record, cache);
        return cache;
    }

    /// <summary>
    /// Returns the first picker value that differs from the current one and contains no "Custom",
    /// so the pick is a real change to a fixed option; First throws if the list has no such value.
    /// </summary>
    static string OtherOption(PickerListType type, string current) =>
        type.GetValues().First(x => x != current && !x.Contains("Custom", StringComparison.OrdinalIgnoreCase));

    [Fact]
    public void SystemHardware_hub_id_by_numpad_and_quick_session_switch_are_saved_to_the_device()
    {
        var vm = app.Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware,
            v => v.SystemSetup.SetupRxTime != DateTime.MinValue && v.SystemSetup.SystemID == AppFixture.SystemId);
        var quick = !vm.SystemSetup.AllowQuickSession;

        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HubId));
        AppFixture.Numpad("20202");
        Run(() => vm.SystemSetup.AllowQuickSession = quick);
        SaveAndWait(vm, AppResources.Lbl_MessageConfigSavedOk);

        var device = Read(MsgSystemSetup.Parse, app.Device.Record(0x4A36)).SystemSetup;
        Assert.Equal(20202, device.HubID);
        Assert.Equal(quick, device.AllowQuickSession);
        // A confirmed save also takes the page out of edit mode.
        Assert.False(vm.IsEdit);
    }

    [Fact]
    public void CellMonitorHardware_battery_type_by_picker_and_high_cell_volt_by_numpad_are_saved_to_the_device()
    {
        var vm = app.Open<CellMonitorHardwarePageViewModel>(MenuSubItemType.CellMonitorHardware,
            v => v.CellMonSetup.SetupRxTime != DateTime.MinValue);
        // The battery type is compared as its description text, since that is what the picker
        // lists.
        var battType = OtherOption(PickerListType.BattType, vm.CellMonSetup.BattTypeID.GetDescription());

        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.BattType));
        AppFixture.Pick(battType);
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HiCellVolt));
        AppFixture.Numpad("3.75");
        SaveAndWait(vm, AppResources.Lbl_MessageConfigSavedOk);

        // The picked option and the typed voltage must both appear in the same stored record, so
        // one save carries both edits.
        var device = Read(MsgCellGroupSetup.Parse, app.Device.Record(0x4B36)).CellGroupSetup;
        Assert.Equal(battType, device.BattTypeID.GetDescription());
        Assert.Equal(3.75m, device.HiCellVolt);
    }

    [Fact]
    public void CellMonitorHardware_high_cell_volt_typed_and_stepped_up_in_a_decimal_comma_culture_is_saved_as_entered()
    {
        // Keeps both the default thread culture and the UI thread's culture so the finally block
        // can restore them; the shared app would otherwise keep de-DE for later tests.
        var (culture, uiCulture) = (CultureInfo.DefaultThreadCurrentCulture, ConsolePlatform.Invoke(() => CultureInfo.CurrentCulture));
        var german = new CultureInfo("de-DE");
        CultureInfo.DefaultThreadCurrentCulture = german;
        // The culture must also be set on the UI thread, where the numpad parses and formats its
        // text.
        Run(() => CultureInfo.CurrentCulture = german);
        try
        {
            var vm = app.Open<CellMonitorHardwarePageViewModel>(MenuSubItemType.CellMonitorHardware,
                v => v.CellMonSetup.SetupRxTime != DateTime.MinValue);
            Run(() => vm.EditCommand.Execute(null));
            Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HiCellVolt));
            var numpad = AppFixture.Dialog<NumpadDialogViewModel>();
            Run(() =>
            {
                // Clear empties the field first so the keys below build the value from nothing.
                numpad.NumpadCommand.Execute(NumpadType.Clear);
                // The keys type 3,65 in the comma culture; Up then steps it, and the assertion
                // expects 3.70, so the decimal separator was read correctly rather than dropped.
                foreach (var key in new[] { NumpadType.Three, NumpadType.Decimal, NumpadType.Six, NumpadType.Five, NumpadType.Up, NumpadType.Enter })
                    numpad.NumpadCommand.Execute(key);
            });
            // Lets the UI thread finish applying the numpad's Enter before Save reads the value.
            ConsolePlatform.WaitIdle();
            SaveAndWait(vm, AppResources.Lbl_MessageConfigSavedOk);

            Assert.Equal(3.70m, Read(MsgCellGroupSetup.Parse, app.Device.Record(0x4B36)).CellGroupSetup.HiCellVolt);
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = culture;
            Run(() => CultureInfo.CurrentCulture = uiCulture);
        }
    }

    [Fact]
    public void SystemHardware_save_is_answered_by_the_page_on_screen_alone_after_the_page_was_left_and_opened_again()
    {
        // The first instance is kept so its status can be checked after it is no longer on screen.
        var left = app.Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware,
            v => v.SystemSetup.SetupRxTime != DateTime.MinValue);
        // Opening another page leaves the first one, so the next Open builds a new instance.
        app.Open<CellMonitorHardwarePageViewModel>(MenuSubItemType.CellMonitorHardware, v => true);
        var vm = app.Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware,
            v => v.SystemSetup.SetupRxTime != DateTime.MinValue);

        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HubId));
        AppFixture.Numpad("50505");
        SaveAndWait(vm, AppResources.Lbl_MessageConfigSavedOk);

        Assert.NotSame(left, vm);
        // The saved reply reaches only the page now on screen; the page that was left keeps its
        // earlier status.
        Assert.NotEqual(AppResources.Lbl_MessageConfigSavedOk, left.StatusMessage);
    }

    [Fact]
    public void ShuntHardware_current_filter_by_picker_and_capacity_by_numpad_are_saved_to_the_device()
    {
        var vm = app.Open<ShuntHardwarePageViewModel>(MenuSubItemType.ShuntHardware,
            v => v.ShuntStatus.SetupRxTime != DateTime.MinValue && v.ShuntSetup.NomCapacity_mAh > 0);
        var filter = OtherOption(PickerListType.ShuntCurrentFilter, vm.ShuntSetup.FilterAmp.GetDescription());

        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.ShuntCurrentFilter));
        AppFixture.Pick(filter);
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.ShuntNomCapacity_mAh));
        AppFixture.Numpad("150");
        SaveAndWait(vm, AppResources.Lbl_MessageConfigSavedOk);

        var device = Read(MsgShuntSetup.Parse, app.Device.Record(0x4C34)).ShuntSetup;
        Assert.Equal(filter, device.FilterAmp.GetDescription());
        // The numpad value 150 is stored as 150 000 in the mAh field, a factor of 1000.
        Assert.Equal(150_000m, device.NomCapacity_mAh);
    }

    [Fact]
    public void ShuntMetrics_dialog_sets_the_battery_to_full()
    {
        var vm = app.Open<ShuntHardwarePageViewModel>(MenuSubItemType.ShuntHardware,
            v => v.ShuntStatus.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowMetricsCommand.Execute(null));
        var metrics = AppFixture.Dialog<ShuntMetricsDialogViewModel>();

        Run(() => metrics.SetToFullOrEmptySoCCommand.Execute("true"));
        AppFixture.Until(() => app.Device.StateOfCharge > 99, 10, "the device's state of charge is 100 %");
        Run(() => metrics.CloseCommand.Execute(null));
        // Undo ends the edit without saving, so the shared page state is not left editing.
        Run(() => vm.UndoCommand.Execute(null));
    }

    [Fact]
    public void ExpansionHardware_template_and_output_by_picker_are_saved_to_the_device()
    {
        var vm = app.Open<ExpansionHardwarePageViewModel>(MenuSubItemType.ExpansionsHardware,
            v => v.ExpansionSetup.SetupRxTime != DateTime.MinValue);

        Run(() => vm.EditCommand.Execute(null));
        // The four outputs are read on the UI thread before the template changes, so their
        // visibility can be checked after the pick.
        var outputs = ConsolePlatform.Invoke(() => new[]
            { vm.ExpansionSetup.FeatureOut1, vm.ExpansionSetup.FeatureOut2, vm.ExpansionSetup.FeatureOut3, vm.ExpansionSetup.FeatureOut4 });
        // a template that shows one of the first four outputs
        var template = vm.Templates.First(t => t.Key != vm.SelectedTemplate.Key && t.Key.ToString() != "None" &&
                                               outputs.Any(o => o.ExpansionTemplates.ContainsKey(t.Key)));
        Run(() => vm.OpenPickerETOCommand.Execute(vm.SelectedTemplate));
        AppFixture.Pick(template.Value);
        // The first output the new template shows; if none were visible the index would be -1 and
        // the next line would throw.
        var index = Array.FindIndex(outputs, o => o.IsVisible);
        var output = outputs[index];
        // An output option other than the current one and other than None or Undefined, so the
        // save changes the relay.
        var relay = output.Templates.First(t => t.Key != output.Selected.Key && t.Key.ToString() is not ("None" or "Undefined"));
        Run(() => vm.OpenPickerExCommand.Execute(output));
        AppFixture.Pick(relay.Value);
        SaveAndWait(vm, AppResources.Lbl_MessageConfigSavedOk);

        var device = Read(MsgExpansionSetup.Parse, app.Device.Record(0x4D34)).ExpansionSetup;
        Assert.Equal(template.Key, device.ExtensionTemplate);
        // The output's position among the four picks the matching relay field, e.g. index 0 checks
        // Relay1.
        Assert.Equal(relay.Key, new[] { device.Relay1, device.Relay2, device.Relay3, device.Relay4 }[index]);
    }

    [Fact]
    public void Numpad_clamps_a_typed_value_past_its_maximum()
    {
        var vm = app.Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware,
            v => v.SystemSetup.SetupRxTime != DateTime.MinValue);

        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HubId));
        // 99999 is past the largest ushort, so the page clamps the hub ID to 65535.
        AppFixture.Numpad("99999");
        AppFixture.Until(() => vm.SystemSetup.HubID == ushort.MaxValue, 5, "the hub ID is clamped to 65535");
        // Undo drops the clamped value so nothing reaches the device.
        Run(() => vm.UndoCommand.Execute(null));
    }

    [Fact]
    public void Save_asks_for_the_technician_PIN_refuses_a_wrong_one_and_saves_with_the_right_one()
    {
        var context = ConsolePlatform.App.Services.GetRequiredService<IAppContextManager>();
        app.StartDevice(AppFixture.Pin);
        try
        {
            AppFixture.Until(() => context.DataCache.SystemSetup.AllowTechAuthWifi, 10, "the device asks for a PIN");
            var vm = app.Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware,
                v => v.SystemSetup.SetupRxTime != DateTime.MinValue && v.SystemSetup.AllowTechAuthWifi);
            Run(() => vm.EditCommand.Execute(null));
            Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HubId));
            AppFixture.Numpad("30303");

            Run(() => vm.SaveCommand.Execute(null));
            // 2469 is one off the right PIN, so the device refuses it, the page shows it is not in
            // setup mode and AuthMode stays 0.
            AppFixture.EnterPin(AppFixture.Pin + 1);
            AppFixture.Until(() => vm.StatusMessage == AppResources.Lbl_MessageNotInSetupMode, 20, "the wrong PIN is refused");
            Assert.Equal(0, app.Device.AuthMode);

            Run(() => vm.SaveCommand.Execute(null));
            // With 2468 the device moves to AuthMode 1 and the save goes through, which the stored
            // hub ID confirms.
            AppFixture.EnterPin(AppFixture.Pin);
            AppFixture.Until(() => vm.StatusMessage == AppResources.Lbl_MessageConfigSavedOk, 30, "the save succeeds");
            Assert.Equal(1, app.Device.AuthMode);
            Assert.Equal(30303, Read(MsgSystemSetup.Parse, app.Device.Record(0x4A36)).SystemSetup.HubID);
        }
        finally
        {
            app.StartDevice(null);
        }
    }

    [Fact]
    public void Save_shows_the_timeout_when_the_device_never_confirms()
    {
        var vm = app.Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware,
            v => v.SystemSetup.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HubId));
        AppFixture.Numpad("40404");

        app.StopDevice();
        try
        {
            SaveAndWait(vm, AppResources.Lbl_MessageConfigErrorTimeout);
            Assert.True(vm.IsEdit);
        }
        finally
        {
            app.StartDevice(null);
        }
    }
}
