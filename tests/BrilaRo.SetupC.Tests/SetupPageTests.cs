using BrilaRo.Services.Interfaces;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using ConsoleHost;
using Garlelio.Core.Communication.Poller;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Localization;
using Microsoft.Extensions.DependencyInjection;

namespace BrilaRo.SetupC.Tests;

/// <summary>
/// Each page: open it from the menu, edit one number (numpad) and one option (picker), save; the device stand-in
/// applies the save, sends the read-back, the page shows saved, and the stand-in's record holds the new values.
/// Offsets are those of the device's read layouts (Garlelio.Core.ToolkitBase Data/Payload/RX).
/// </summary>
[Collection("app")]
public class SetupPageTests(AppFixture app)
{
    const ushort Thermal = 0x5233, Remote = 0x4E33, SchedulerA = 0x5931, SocLimit = 0x5B31;

    [Fact]
    public void Thermal_saves_high_ambient_temperature_and_cooling_mode()
    {
        var vm = AppFixture.Open<ThermalControlPageViewModel>(MenuSubItemType.ThermalControl,
            v => v.ControlModel.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HiAmbientTemp));
        AppFixture.Numpad("42");
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.ControlModeCool));
        AppFixture.Pick("Manual On");
        SaveAndWait(vm);

        var record = app.Device.Record(Thermal);
        // The temperature is stored with 40 added, so 42 typed is byte 82.
        Assert.Equal(42 + 40, record[26]);
        Assert.Equal(ControlModes.ManualOn, (ControlModes)record[21]);
    }

    [Fact]
    public void State_of_charge_limit_saves_low_limit_and_based_on()
    {
        var vm = AppFixture.Open<StateOfChargeControlPageViewModel>(MenuSubItemType.StateOfChargeControl,
            v => v.SocLimit.Setup.CollectRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.SocLimitSoCLo1));
        AppFixture.Numpad("20");
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.SocLimitBasedOnMode1));
        AppFixture.Pick("Charging Primary");
        SaveAndWait(vm);

        var record = app.Device.Record(SocLimit);
        // The low limit is stored as twice the value plus 10, so 20 typed is byte 50.
        Assert.Equal(20 * 2 + 10, record[12]);
        Assert.Equal(SocLimitBasedOnModes.ChargePrimary, (SocLimitBasedOnModes)record[10]);
    }

    [Fact]
    public void Remote_comms_saves_charger_normal_power_and_template()
    {
        var vm = AppFixture.Open<RemoteCommsPageViewModel>(MenuSubItemType.RemoteComms,
            v => v.RemoteCommsSetup.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.ChargeNormVa));
        AppFixture.Numpad("567"); // within the field's numpad range 1..1000
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.RemoteTemplateOptions));
        AppFixture.Pick("High / Limited (Advanced)");
        SaveAndWait(vm);

        var record = app.Device.Record(Remote);
        // The power is stored multiplied by the record's scale, read as a UInt16 at bytes 12 and
        // 13; with a scale of 10, 567 is stored as 5670.
        Assert.Equal(567 * vm.RemoteCommsSetup.ScaleChgrVa, BitConverter.ToUInt16(record, 12));
        Assert.Equal(RemoteTemplateOptions.HighLimpScale, (RemoteTemplateOptions)record[45]);
    }

    [Fact]
    public void Remote_comms_saves_a_changed_charger_power_scale_with_the_power_it_scales()
    {
        var vm = AppFixture.Open<RemoteCommsPageViewModel>(MenuSubItemType.RemoteComms,
            v => v.RemoteCommsSetup.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.RemoteTemplateOptions));
        AppFixture.Pick("High / Limited (Advanced)");
        // Chooses 10 unless the scale is already 10, then 20, so the scale always changes.
        var scale = (ushort)(vm.RemoteCommsSetup.ScaleChgrVa == 10 ? 20 : 10);
        Run(() => vm.RemoteCommsSetup.Charge_Scale16_va = scale); // as the page's scale field writes it
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.ChargeNormVa));
        AppFixture.Numpad("567");
        SaveAndWait(vm);

        var record = app.Device.Record(Remote);
        // The new scale at bytes 24 and 25 must also scale the power, e.g. 567 at scale 20 is
        // stored as 11340.
        Assert.Equal(scale, BitConverter.ToUInt16(record, 24));
        Assert.Equal(567 * scale, BitConverter.ToUInt16(record, 12));
    }

    [Fact]
    public void Remote_comms_number_field_shows_its_value_and_a_tap_on_it_opens_the_numpad()
    {
        var vm = AppFixture.Open<RemoteCommsPageViewModel>(MenuSubItemType.RemoteComms,
            v => v.RemoteCommsSetup.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.ChargeNormVa));
        AppFixture.Numpad("777");

        // The field shows the number through its value pattern; a tap on it focuses it, which opens the numpad.
        AppFixture.Tap("entry <> \"777\"");
        AppFixture.Numpad("778");
        // The view model holds the number as typed, without the scale.
        Assert.Equal(778, vm.RemoteCommsSetup.Charge_NormVA);
    }

    [Fact]
    public void Remote_comms_opened_after_the_dashboard_cleared_the_cache_shows_the_device_setup_again()
    {
        var services = ConsolePlatform.App.Services;
        var poller = services.GetRequiredService<INetSlipTxPoller>();
        var menu = services.GetRequiredService<IMenuNavigationService>();
        // The link's poller has asked for the setup records and moved on to the live status.
        AppFixture.Until(() => poller.PollMode == ClientPollerModes.CellmonInfo, 30, "the poller polls the live status");
        // A new dashboard clears the data cache on its first load.
        Run(() => { _ = menu.SelectMenuItem(MenuSubItemType.Dashboard); });
        // The page is matched by type name, and the wait covers the dashboard's first load, which
        // clears the cache.
        AppFixture.Until(() => ConsolePlatform.CurrentPage?.GetType().Name == "DeviceDashboardPage", 15, "the dashboard opens");
        Run(() => { _ = menu.SelectMenuItem(MenuSubItemType.RemoteComms); });
        AppFixture.Until(() => ConsolePlatform.CurrentPage?.BindingContext is RemoteCommsPageViewModel, 15, "remote comms opens");
        // Taken from the current page's BindingContext, since this page was reached through the
        // menu service rather than Open.
        var vm = (RemoteCommsPageViewModel)ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage.BindingContext);

        AppFixture.Until(() => vm.RemoteCommsSetup.SetupRxTime != DateTime.MinValue, 15, "the page shows the device's remote setup");
        // The page's volt value times its scale must equal the UInt16 at bytes 26 and 27, so it
        // was reloaded from the device.
        Assert.Equal(BitConverter.ToUInt16(app.Device.Record(Remote), 26), vm.RemoteCommsSetup.Discharge_NormVolt * vm.RemoteCommsSetup.ScaleDiscVolt);
    }

    [Fact]
    public void Scheduler_saves_a_half_hour_of_the_chosen_option()
    {
        var vm = AppFixture.Open<SchedulerControlPageViewModel>(MenuSubItemType.Scheduler,
            v => v.SchedulerModel.SetupRxTime != DateTime.MinValue);
        // The byte before the tap, so the check below can look at the one bit.
        var before = app.Device.Record(SchedulerA)[8 + 24 + 8];
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.SchedulerOption));
        AppFixture.Pick("Charging Alternative");
        Run(() => vm.EditCommand.Execute(null));
        // Monday 08:00-08:30 (TimeSlots byte 24 + 8; Charging Alternative is bit 1 of the first half hour).
        Run(() => vm.ClickTileCommand.Execute(vm.SchedulerModel.Monday.ControlSchedulerTiles.Single(t => t.TileName == "H08")));
        SaveAndWait(vm);

        // XOR with 0x02 flips bit 1, so the check holds whether the half hour was set before or
        // not.
        Assert.Equal(before ^ 0x02, app.Device.Record(SchedulerA)[8 + 24 + 8]);
    }

    [Fact]
    public void Scheduler_page_shows_the_days_tiles_and_a_tap_on_one_marks_it()
    {
        var vm = AppFixture.Open<SchedulerControlPageViewModel>(MenuSubItemType.Scheduler,
            v => v.SchedulerModel.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        var tile = vm.SchedulerModel.Monday.ControlSchedulerTiles.First();
        // The tile's current marking forms part of the tap's query, which finds the tile in that
        // state.
        var marked = tile.UseCustomBackColor;

        AppFixture.Tap($"{tile.TileName}:{marked}");
        Assert.NotEqual(marked, tile.UseCustomBackColor);
        // Undo discards the marked tile so the stored schedule is unchanged.
        Run(() => vm.UndoCommand.Execute(null));
    }
}
