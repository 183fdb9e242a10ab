/*
 * Wires the hardware-settings page's controls to the view model's SystemSetup model. Option labels
 * receive their model objects directly, and device-info labels bind to "SystemSetup.<property>"
 * paths on the view model so they follow later changes. Picker events and the preset value write
 * user input back into SystemSetup, while the computer-time label runs the view model's sync
 * command. After wiring, the constructor registers a layout observer on the root stack and starts
 * the appearing logic without awaiting it.
 */
using BrilaRo.Core.Controls;
using BrilaRo.Core.Extensions;
using BrilaRo.Core.Services;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;

using Garlelio.Data.Models;
using Garlelio.Entities;

namespace BrilaRo.Views.Configuration;

public partial class SystemHardwarePage : PageBase
{
    public SystemHardwarePage(NavigationService navigation, SystemHardwarePageViewModel vm)
        : base(navigation, vm)
    {
        this.InitializeComponent();
        // Android gets a 24-unit spacer and every other platform gets zero height.
        space_24.heightUInt = Device.RuntimePlatform == Device.Android ? 24u : 0u;

        // The chained assignment runs right to left, so label is set first and parentControl
        // receives the same option object.
        lbl_CHoldOut.parentControl = lbl_CHoldOut.label = vm.SystemSetup.OptionHoldOut;

        lbl_Dout01.label = vm.SystemSetup.OptionRelay1_Duration;
        lbl_Dout01.value = vm.SystemSetup.Relay1_Duration;

        lbl_CAutoShutdown.parentControl = lbl_CAutoShutdown.label = vm.SystemSetup.OptionAutoShutdown;

        lbl_CDynamiclogging.parentControl = lbl_CDynamiclogging.label = vm.SystemSetup.OptionDynamicLogging;

        lbl_CLEDControl.parentControl = lbl_CLEDControl.label = vm.SystemSetup.OptionLEDControl;
        lbl_CLEDControl.value = vm.SystemSetup.LEDControl;

        lbl_CRunTimeConfig.parentControl = lbl_CRunTimeConfig.label = vm.SystemSetup.RunTimeConfig;

        lbl_CPowerOnReset.parentControl = lbl_CPowerOnReset.label = vm.SystemSetup.PowerOnReset;

        lbl_CAutoSilence.parentControl = lbl_CAutoSilence.label = vm.SystemSetup.AutoSilence;
        lbl_CAutoSilence.value = vm.SystemSetup.AutoSilenceTimer;

        lbl_CAllowCANConfig.parentControl = lbl_CAllowCANConfig.label = vm.SystemSetup.AllowCANConfig;

        lbl_COneWire.parentControl = lbl_COneWire.label = vm.SystemSetup.OneWire;
        lbl_COneWire.value = vm.SystemSetup.OneWireBearded;

        //Device info
        lbl_DOpState.Bind(PickerValueLabel.PickerItemIndexProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.OpState), source: Vm, converter: PickingStateConvert.Instance.Get<PickingStateConvert>(), mode: BindingMode.OneWay);

        // The OpState binding is OneWay, so the picker only displays the model value, and this
        // handler is the path that writes a choice back. Confirmed maps to Run, Canceled to Off,
        // and Selection to Sleep; any other state throws inside the event.
        lbl_DOpState.PickEventHandler += delegate (object? sender, PickerValueLabel.PickEventArg e)
        {
            vm.SystemSetup.OpState = e.pickingState switch
            {
                PickerValueLabel.PickingState.Confirmed => Garlelio.Core.ToolkitBase.Data.Types.Enums.SysOpStates.Run,
                PickerValueLabel.PickingState.Canceled => Garlelio.Core.ToolkitBase.Data.Types.Enums.SysOpStates.Off,
                PickerValueLabel.PickingState.Selection => Garlelio.Core.ToolkitBase.Data.Types.Enums.SysOpStates.Sleep,
                _ => throw new NotSupportedException()
            };
        };

        lbl_DStartup.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.StartupTime), source: Vm, mode: BindingMode.OneWay);

        lbl_DStartup.PickEventHandler += delegate (object? sender, PickerValueLabel.PickEventArg e)
        {
            // Only a string item is accepted. A null item does not match the string pattern, so it
            // falls through to the throw, just like any other type.
            vm.SystemSetup.StartupTime = e.item switch
            {
                string str => str,
                _ => throw new NotSupportedException(),
            };
        };

        lbl_DDevTime.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.DeviceTime), source: Vm, mode: BindingMode.OneWay);

        lbl_DDevTime.PickEventHandler += delegate (object? sender, PickerValueLabel.PickEventArg e)
        {
            vm.SystemSetup.DeviceTime = e.item switch
            {
                string str => str,
                _ => throw new NotSupportedException(),
            };
        };

        lbl_DComputerTime.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.ComputerTime), source: Vm, mode: BindingMode.OneWay);

        // The time text stays display-only, and the label's button runs the view model's sync
        // command.
        lbl_DComputerTime.labelButtonCommand = vm.SyncDateTimeCommand;

        lbl_DDevicePresetID.label = vm.SystemSetup.PresetID;
        // OneWayToSource sends the control's value into PresetID and never reads the model back.
        // The conversion takes the hardware-preset constant as its parameter, and PresetIDMinimum
        // is the fallback value.
        lbl_DDevicePresetID.Bindings.Add(
            new BindingSetup(DetailIntValueLabel.ValueProperty
            , nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.PresetID), mode: BindingMode.OneWayToSource
            , source: Vm, converter: IntConstraintConvert.Instance.Get<IntConstraintConvert>(), convertorParameter: DetailIntValueLabel.INT_CSC_HARDWARE_PRESET
            , fallBackValue: IntConstraintConvert.Instance.Get<IntConstraintConvert>().PresetIDMinimum));

        // Hardware, firmware, software and serial labels use the same OneWay path pattern.
        // Building each path with nameof keeps it in step with property renames.
        lbl_DDeviceHardware.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.HardwareVersion), source: Vm, mode: BindingMode.OneWay);

        lbl_DDeviceFirmware.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.FirmwareVersion), source: Vm, mode: BindingMode.OneWay);

        lbl_DDeviceSoftware.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.SoftwareVersion), source: Vm, mode: BindingMode.OneWay);

        lbl_DSerialNumber.Bind(DetailLabelEdit.LabelTextProperty, nameof(SystemHardwarePageViewModel.SystemSetup) + "." + nameof(SystemSetupModel.SerialNo), source: Vm, mode: BindingMode.OneWay);

        stack_root.AddChildObserver(ObserveLayout);

        // The task is discarded, so the constructor returns before the appearing logic finishes,
        // and any exception from it is not observed here.
        _ = OnAppearingAsync();
    }
}
