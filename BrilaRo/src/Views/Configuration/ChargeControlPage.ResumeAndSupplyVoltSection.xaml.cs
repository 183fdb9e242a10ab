/*
 * Builds the supply-voltage and resume-after-complete part of the charge control page in code, as
 * one vertical stack. All content is data-bound by path strings against the page's inherited
 * binding context. Numeric buttons open a numpad through ShowNumpadCommand, tagged with which
 * value to edit. The two supply-voltage groups show or hide as whole units from status flags.
 */
using Garlelio.Data.Models;
using BrilaRo.Controls;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui.Controls;
namespace BrilaRo.Views.Configuration;

public partial class ChargeControlPage :  PageBase
{
    private View CreateResumeAndSupplyVoltLayout()
    {
        // These three buttons share the "IsEdit" path, so they become editable together.
        var completeResumeCellVolt = CreateNumpadButton("ControlCharge.Setup.CompleteResumeCellVolt", NumPadListType.ChargeCompleteResumeCellVolt, "IsEdit");

        var completeResumeShuntSoc = CreateNumpadButton("ControlCharge.Setup.CompleteResumeShuntSoc", NumPadListType.CompleteResumeShuntSoc, "IsEdit");
        var completeResumeMinInterval = CreateNumpadButton("ControlCharge.Setup.CompleteResumeMinInterval", NumPadListType.CompleteResumeMinInterval, "IsEdit");

        var supplyVoltHiHighlight = new BoxView();
        // The BoxView only appears when the highlight flag is true, marking this setting within
        // the group.
        supplyVoltHiHighlight.SetBinding(VisualElement.IsVisibleProperty, "ControlCharge.HighlightSupplyVoltHi");

        var supplyVoltHi = CreateNumpadButton("ControlCharge.Setup.SupplyVoltHi", NumPadListType.SupplyVoltHi, "IsEdit");

        var supplyVolt = new Label();
        supplyVolt.SetBinding(Label.TextProperty, "ControlCharge.SupplyVolt");

        var monitorSupplyHi = CreateMonitorCheckBox("ControlCharge.Setup.MonitorSupplyHi");

        var supplyVoltHiSection = new VerticalStackLayout
        {
            supplyVoltHiHighlight,
            supplyVoltHi,
            supplyVolt,
            monitorSupplyHi
        };
        // Binding visibility on the container hides the highlight, button, reading and checkbox
        // together when hasSupplyVoltHi is false.
        supplyVoltHiSection.SetBinding(VisualElement.IsVisibleProperty, "ControlCharge.Status.hasSupplyVoltHi");

        var supplyVoltRecoverHighlight = new BoxView();
        supplyVoltRecoverHighlight.SetBinding(VisualElement.IsVisibleProperty, "ControlCharge.HighlightSupplyVoltRecover");

        // This button's enabled state follows EditSupplyVoltRecover instead of IsEdit, so it can
        // be locked separately from the other settings.
        var supplyVoltResume = CreateNumpadButton("ControlCharge.Setup.SupplyVoltResume", NumPadListType.SupplyVoltResume, "ControlCharge.EditSupplyVoltRecover");

        var monitorSupplyVoltRecover = CreateMonitorCheckBox("ControlCharge.MonitorSupplyVoltRecover");

        var supplyVoltPauseSection = new VerticalStackLayout
        {
            supplyVoltRecoverHighlight,
            supplyVoltResume,
            monitorSupplyVoltRecover
        };
        supplyVoltPauseSection.SetBinding(VisualElement.IsVisibleProperty, "ControlCharge.Status.hasSupplyVoltPause");

        return new VerticalStackLayout
        {
            completeResumeCellVolt,
            completeResumeShuntSoc,
            completeResumeMinInterval,
            supplyVoltHiSection,
            supplyVoltPauseSection
        };
    }

    private static Button CreateNumpadButton(string valuePath, NumPadListType numPadType, string enabledPath)
    {
        // The parameter is fixed rather than bound, so each button always sends the same
        // NumPadListType to the shared command.
        var button = new Button { CommandParameter = numPadType };
        button.SetBinding(Button.CommandProperty, "ShowNumpadCommand");
        button.SetBinding(VisualElement.IsEnabledProperty, enabledPath);
        button.SetBinding(Button.TextProperty, valuePath);
        return button;
    }

    private static CheckBox CreateMonitorCheckBox(string checkedPath)
    {
        var checkBox = new CheckBox();
        // Each monitor checkbox can be changed only while IsEdit is true, whatever path its
        // checked state follows.
        checkBox.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        checkBox.SetBinding(CheckBox.IsCheckedProperty, checkedPath);
        return checkBox;
    }
}
