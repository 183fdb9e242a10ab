using BrilaRo.Controls;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using ConsoleHost;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Localization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace BrilaRo.SetupB.Tests;

/// <summary>
/// Each page: open it from the menu, edit one number (numpad) and one option (picker), save; the device stand-in
/// applies the save, sends the read-back, the page shows saved, and the stand-in's record holds the new values.
/// Offsets are those of the device's read layouts (Garlelio.Core.ToolkitBase Data/Payload/RX).
/// </summary>
[Collection("app")]
public class SetupPageTests(AppFixture app)
{
    const ushort CommsCh = 0x5335, Critical = 0x4F33, Charge = 0x5034, Discharge = 0x5158;

    /// <summary>
    /// Fetches the record afresh on each call and reads two bytes at the offset in the host's byte
    /// order.
    /// </summary>
    ushort U16(ushort record, int at) => BitConverter.ToUInt16(app.Device.Record(record), at);

    [Fact]
    public void Integration_saves_base_address_and_canbus_mode()
    {
        // SetupRxTime keeps DateTime.MinValue until the page has received the device's setup, so
        // Open returns only once the page holds device values.
        var vm = AppFixture.Open<IntegrationHardwarePageViewModel>(MenuSubItemType.IntegrationHardware,
            v => v.IntegrationSetup.SetupRxTime != DateTime.MinValue);
        // The numpad and picker commands are run only after Edit has put the page in edit mode.
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.BaseAddress));
        AppFixture.Numpad("12");
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.CanbusMode));
        AppFixture.Pick("PylonTech LV");
        SaveAndWait(vm);

        var record = app.Device.Record(CommsCh);
        // Typed "12" lands as a 32-bit value at offset 18. The "PylonTech LV" label is expected to
        // be stored as CanbusModes.PylonTechSMA in byte 13.
        Assert.Equal(12u, BitConverter.ToUInt32(record, 18));
        Assert.Equal(CanbusModes.PylonTechSMA, (CanbusModes)record[13]);
    }

    [Fact]
    public void Critical_saves_cell_high_voltage_and_control_mode()
    {
        var vm = AppFixture.Open<CriticalControlPageViewModel>(MenuSubItemType.CriticalControl,
            v => v.CriticalSetup.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.HiCellVolt));
        AppFixture.Numpad("3.65");
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.ControlMode));
        AppFixture.Pick("Manual On");
        SaveAndWait(vm);

        // The volt entry is stored scaled by 1000: "3.65" becomes 3650 at offset 15. The control
        // mode sits in byte 8.
        Assert.Equal(3650, U16(Critical, 15));
        Assert.Equal(ControlModes.ManualOn, (ControlModes)app.Device.Record(Critical)[8]);
    }

    [Fact]
    public void Critical_page_idle_low_voltage_row_shows_its_own_limit_and_monitor_flag()
    {
        var vm = AppFixture.Open<CriticalControlPageViewModel>(MenuSubItemType.CriticalControl,
            v => v.CriticalSetup.SetupRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.IdleShuntVolt));
        AppFixture.Numpad("48");

        Run(() =>
        {
            // Single throws unless exactly one entry is bound to IdleShuntVolt, so this also
            // checks that the row is not duplicated.
            var entry = ConsolePlatform.CurrentPage.GetVisualTreeDescendants().OfType<NumPadEntry>()
                .Single(e => Equals(e.ShowNumPadCommandParameter, NumPadListType.IdleShuntVolt));
            Assert.Equal("48", entry.EntryText);
            // The monitor checkbox must be the only CheckBox beside the entry in its parent
            // layout, and it must mirror the view model's flag.
            Assert.Equal(vm.CriticalSetup.MonitorShuntVoltLoIdle, ((Layout)entry.Parent).Children.OfType<CheckBox>().Single().IsChecked);
            // Drops the unsaved edit.
            vm.UndoCommand.Execute(null);
        });
    }

    [Fact]
    public void Charge_saves_cell_high_cutout_and_control_mode()
    {
        var vm = AppFixture.Open<ChargeControlPageViewModel>(MenuSubItemType.ChargeControl,
            v => v.ControlCharge.Setup.CollectRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.ChargeCellVHiCutout));
        AppFixture.Numpad("3.6");
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.ControlChargingMode));
        AppFixture.Pick("Manual Off");
        SaveAndWait(vm);

        // "3.6" is stored as 3600 at offset 30.
        Assert.Equal(3600, U16(Charge, 30));
        Assert.Equal(ControlChargeModes.ManualOff, (ControlChargeModes)app.Device.Record(Charge)[8]);
    }

    [Fact]
    public void Charge_page_buttons_of_the_complete_resume_cell_volt_and_the_soc_high_cutout_open_their_numpads_in_edit_mode()
    {
        var vm = AppFixture.Open<ChargeControlPageViewModel>(MenuSubItemType.ChargeControl,
            v => v.ControlCharge.Setup.CollectRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        foreach (var (type, value) in new[] { (NumPadListType.ChargeCompleteResumeCellVolt, "3.3"), (NumPadListType.ChargeSoCHiCutout, "95") })
        {
            // The button is looked up on the UI thread and returned to the test thread. The lookup
            // matches on CommandParameter, so each numpad type must have exactly one button.
            var button = ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage.GetVisualTreeDescendants().OfType<Button>()
                .Single(b => Equals(b.CommandParameter, type)));
            Run(() =>
            {
                // The button has to be enabled in edit mode before the click can open its numpad.
                Assert.True(button.IsEnabled);
                button.SendClicked();
            });
            AppFixture.Numpad(value);
        }

        // Nothing is saved here, so these values come from the view model's unsaved setup, and
        // Undo then discards them.
        Assert.Equal(3.3m, vm.ControlCharge.Setup.CompleteResumeCellVolt);
        Assert.Equal(95m, vm.ControlCharge.Setup.ShuntSocHi);
        Run(() => vm.UndoCommand.Execute(null));
    }

    [Fact]
    public void Discharge_saves_cell_low_cutout_and_control_mode()
    {
        var vm = AppFixture.Open<DischargeControlPageViewModel>(MenuSubItemType.DischargeControl,
            v => v.ControlDischarge.Setup.CollectRxTime != DateTime.MinValue);
        Run(() => vm.EditCommand.Execute(null));
        Run(() => vm.ShowNumpadCommand.Execute(NumPadListType.DischargeCellVLoCutout));
        AppFixture.Numpad("2.95");
        Run(() => vm.OpenPickerCommand.Execute(PickerListType.ControlDischargingMode));
        AppFixture.Pick("Manual Limited Power");
        SaveAndWait(vm);

        // "2.95" is stored as 2950 at offset 24. Byte 8 again holds the mode.
        Assert.Equal(2950, U16(Discharge, 24));
        Assert.Equal(ControlDischgModes.ManualLimPower, (ControlDischgModes)app.Device.Record(Discharge)[8]);
    }
}
