/*
 * Builds the thermal control screen in code as one vertical stack of controls, each bound by a
 * string path to the inherited binding context. Most inputs are enabled only while IsEdit is true.
 * Numeric fields open a numpad through ShowNumpadCommand and the cooling mode opens a picker
 * through OpenPickerCommand; each passes an enum as CommandParameter so the shared command knows
 * which setting to change. The save, undo and default bar appears only during editing, and
 * SettingSwitch builds the labelled toggle rows for the monitor settings.
 */
using BrilaRo.Services;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Data.Models;
using Garlelio.Localization;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class ThermalControlPage : PageBase
{
    /// <summary>
    /// Binding paths are plain strings, so a renamed property leaves its control blank rather than
    /// failing to compile. The layout shows data only once it inherits a binding context.
    /// </summary>
    private View CreateThermalControlContent()
    {
        var menu = new ContentView();
        // TwoWay lets IsVisible changes on the view flow back to IsMenuVisible, so the source
        // stays in step when the menu is hidden.
        menu.SetBinding(VisualElement.IsVisibleProperty, "IsMenuVisible", BindingMode.TwoWay);

        var titleLabel = new Label();
        titleLabel.SetBinding(Label.TextProperty, "StatusIconsViewModel.SubItemTitle");

        var statusMessageLabel = new Label();
        statusMessageLabel.SetBinding(Label.TextProperty, "StatusMessage");

        var statusResultLabel = new Label();
        statusResultLabel.SetBinding(Label.TextProperty, "StatusResult");

        var editButton = new Button { Text = AppResources.Lbl_Edit };
        // The edit button appears only when AllowEdit is true, while the label below shows the
        // same text during editing.
        editButton.SetBinding(VisualElement.IsVisibleProperty, "AllowEdit");

        var editingLabel = new Label { Text = AppResources.Lbl_Edit };
        editingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsEdit");

        editButton.SetBinding(Button.CommandProperty, "EditCommand");

        var connectedLabel = new Label { Text = "Connected" };
        connectedLabel.SetBinding(VisualElement.IsVisibleProperty, "DeviceConnected");

        var deviceTimeLabel = new Label();
        deviceTimeLabel.SetBinding(Label.TextProperty, "DeviceTime");

        var setupRxTimeLabel = new Label();
        setupRxTimeLabel.SetBinding(Label.TextProperty, "ControlModel.SetupRxTime");

        var editBar = new HorizontalStackLayout();
        // Binding the bar's IsVisible hides save, undo and default together, so they appear only
        // while IsEdit is true.
        editBar.SetBinding(VisualElement.IsVisibleProperty, "IsEdit");

        var saveButton = new Button { Text = AppResources.Btn_Save };
        saveButton.SetBinding(Button.CommandProperty, "SaveCommand");

        var undoButton = new Button { Text = AppResources.Lbl_Undo };
        undoButton.SetBinding(Button.CommandProperty, "UndoCommand");

        var defaultButton = new Button { Text = AppResources.Lbl_Default };
        defaultButton.SetBinding(Button.CommandProperty, "DefaultCommand");

        editBar.Children.Add(saveButton);
        editBar.Children.Add(undoButton);
        editBar.Children.Add(defaultButton);

        var onStateCoolSwitch = new Switch();
        // TwoWay writes the toggle back to IsOnStateCool. This switch has no IsEnabled binding, so
        // unlike the other inputs it stays changeable outside edit mode.
        onStateCoolSwitch.SetBinding(Switch.IsToggledProperty, "ControlModel.IsOnStateCool", BindingMode.TwoWay);

        var onStateCoolLabel = new Label();
        onStateCoolLabel.SetBinding(Label.TextProperty, "ControlModel.IsOnStateCoolText");

        var controlModeButton = new Button();
        controlModeButton.SetBinding(Button.CommandProperty, "OpenPickerCommand");
        // The CommandParameter is a fixed enum value, not a binding; it tells the shared
        // OpenPickerCommand which list to show.
        controlModeButton.CommandParameter = PickerListType.ControlModeCool;
        controlModeButton.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        controlModeButton.SetBinding(Button.TextProperty, "ControlModel.ControlModeCool");

        var hiCellTempRow = new VerticalStackLayout();
        // The whole high-cell-temperature group hides when hasCellsInTempHi is false, while its
        // children keep their own bindings.
        hiCellTempRow.SetBinding(VisualElement.IsVisibleProperty, "ControlModel.hasCellsInTempHi");

        var hiCellTempHighlight = new BoxView();
        hiCellTempHighlight.SetBinding(VisualElement.IsVisibleProperty, "ControlModel.HighlightHiCellTemp");

        var hiCellTempButton = new Button();
        hiCellTempButton.SetBinding(Button.CommandProperty, "ShowNumpadCommand");
        // Both buttons in this group use ShowNumpadCommand; the parameter selects the value being
        // edited, here HiCellTemp and below HiCellTempGapHeat.
        hiCellTempButton.CommandParameter = NumPadListType.HiCellTemp;
        hiCellTempButton.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        hiCellTempButton.SetBinding(Button.TextProperty, "ControlModel.HiCellTemp");

        var heatHiCellTempGapButton = new Button();
        heatHiCellTempGapButton.SetBinding(Button.CommandProperty, "ShowNumpadCommand");
        heatHiCellTempGapButton.CommandParameter = NumPadListType.HiCellTempGapHeat;
        heatHiCellTempGapButton.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        heatHiCellTempGapButton.SetBinding(Button.TextProperty, "ControlModel.HeatHiCellTempGap");

        var hiCellTempTextLabel = new Label();
        hiCellTempTextLabel.SetBinding(Label.TextProperty, "ControlModel.HiCellTempText");

        hiCellTempRow.Children.Add(hiCellTempHighlight);
        hiCellTempRow.Children.Add(hiCellTempButton);
        hiCellTempRow.Children.Add(heatHiCellTempGapButton);
        hiCellTempRow.Children.Add(hiCellTempTextLabel);

        // Children are added in display order, top to bottom.
        var layout = new VerticalStackLayout();
        layout.Children.Add(menu);
        layout.Children.Add(titleLabel);
        layout.Children.Add(statusMessageLabel);
        layout.Children.Add(statusResultLabel);
        layout.Children.Add(editButton);
        layout.Children.Add(editingLabel);
        layout.Children.Add(connectedLabel);
        layout.Children.Add(deviceTimeLabel);
        layout.Children.Add(setupRxTimeLabel);
        layout.Children.Add(editBar);
        layout.Children.Add(onStateCoolSwitch);
        layout.Children.Add(onStateCoolLabel);
        layout.Children.Add(controlModeButton);
        layout.Children.Add(hiCellTempRow);
        // The settings the binding helpers (ThermalControlPage.BindingAccessors) name besides the ones above.
        layout.Children.Add(SettingSwitch(NumPadListType.HiCellTemp.GetDescription(), "ControlModel.MonitorHiCellTemp"));
        // The first two rows take their labels from the NumPadListType descriptions, and the
        // bypass row uses a fixed English string.
        layout.Children.Add(SettingSwitch(NumPadListType.HiAmbientTemp.GetDescription(), "ControlModel.MonitorHiAmbient"));
        layout.Children.Add(SettingSwitch("Cells in bypass", "ControlModel.MonitorInBypass"));
        // Each NumpadButton gets the enum identifying the setting together with the path of the
        // value it displays.
        layout.Children.Add(NumpadButton(NumPadListType.HiAmbientTemp, "ControlModel.HiAmbientTemp"));
        layout.Children.Add(NumpadButton(NumPadListType.HiAmbientGapHeat, "ControlModel.HeatHiAmbientGap"));
        layout.Children.Add(NumpadButton(NumPadListType.StartTimerIntervalCool, "ControlModel.StartTimerIntervalCool"));
        layout.Children.Add(NumpadButton(NumPadListType.StopTimerIntervalCool, "ControlModel.StopTimerIntervalCool"));

        return layout;
    }

    /// <summary>A named on/off setting, changeable while editing.</summary>
    private static View SettingSwitch(string name, string path)
    {
        var toggle = new Switch();
        // TwoWay writes the toggle state back to the given path. IsEnabled follows IsEdit, so
        // outside edit mode the switch shows the value but can't change it.
        toggle.SetBinding(Switch.IsToggledProperty, path, BindingMode.TwoWay);
        toggle.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        // The collection initializer adds the label first and then the switch, placing the name to
        // the left of the toggle.
        return new HorizontalStackLayout { new Label { Text = name }, toggle };
    }
}
