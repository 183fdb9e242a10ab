/*
 * Builds, in code, three rows of the discharge control page, each made of a read-only status
 * checkbox, a tappable value field and a monitor checkbox. The row builders share three static
 * helpers and differ only in their binding paths and numpad list type. No binding sets a source,
 * so every path resolves against the binding context each control inherits once the row joins the
 * page. Tapping a value field runs ShowNumpadCommand with the row's NumPadListType.
 */
using Garlelio.Data.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace BrilaRo.Views.Configuration
{
    public partial class DischargeControlPage
    {
        private View CreateSupplyVoltRecoverRow()
        {
            var pauseIndicator = CreateStatusIndicator("ControlDischarge.Status.hasSupplyVoltPause");

            // Unlike the temperature rows, this field's enabled state follows its own
            // EditSupplyVoltRecover path rather than IsEdit, and its numpad uses the MaxValue
            // list.
            var valueField = CreateNumpadField(
                "ControlDischarge.HighlightSupplyVoltRecover",
                NumPadListType.MaxValue,
                "ControlDischarge.EditSupplyVoltRecover");
            var valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, "ControlDischarge.Setup.SupplyVoltResume");
            valueField.Children.Add(valueLabel);

            var monitorCheckBox = CreateMonitorCheckBox();
            monitorCheckBox.SetBinding(CheckBox.IsCheckedProperty, "ControlDischarge.MonitorSupplyVoltRecover");

            return new HorizontalStackLayout { Children = { pauseIndicator, valueField, monitorCheckBox } };
        }

        private View CreateCellTempLoRow()
        {
            var statusIndicator = CreateStatusIndicator("ControlDischarge.Status.hasCellTempLo");

            var valueField = CreateNumpadField(
                "ControlDischarge.HighlightCellTempLo",
                NumPadListType.DischargeCellTempLoCel,
                "IsEdit");
            var valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, "ControlDischarge.Setup.CellTempLo");
            valueField.Children.Add(valueLabel);
            // A second label under the configured low limit shows the current minimum cell
            // temperature, so both values share one tappable, highlightable field.
            var minCellTempLabel = new Label();
            minCellTempLabel.SetBinding(Label.TextProperty, "ControlDischarge.MinCellTemp");
            valueField.Children.Add(minCellTempLabel);

            var monitorCheckBox = CreateMonitorCheckBox();
            monitorCheckBox.SetBinding(CheckBox.IsCheckedProperty, "ControlDischarge.Setup.MonitorCellTempLo");

            return new HorizontalStackLayout { Children = { statusIndicator, valueField, monitorCheckBox } };
        }

        private View CreateCellTempHiRow()
        {
            var statusIndicator = CreateStatusIndicator("ControlDischarge.Status.hasCellTempHi");

            var valueField = CreateNumpadField(
                "ControlDischarge.HighlightCellTempHi",
                NumPadListType.ChargeCellTempHiCel,
                "IsEdit");
            var valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, "ControlDischarge.Setup.CellTempHi");
            valueField.Children.Add(valueLabel);
            // As in the low row, the live maximum sits under the configured high limit.
            var maxCellTempLabel = new Label();
            maxCellTempLabel.SetBinding(Label.TextProperty, "ControlDischarge.MaxCellTemp");
            valueField.Children.Add(maxCellTempLabel);

            var monitorCheckBox = CreateMonitorCheckBox();
            monitorCheckBox.SetBinding(CheckBox.IsCheckedProperty, "ControlDischarge.Setup.MonitorCellTempHi");

            return new HorizontalStackLayout { Children = { statusIndicator, valueField, monitorCheckBox } };
        }

        private static CheckBox CreateStatusIndicator(string statusPath)
        {
            // The user cannot toggle this box; it only mirrors the status flag at statusPath.
            var indicator = new CheckBox { IsEnabled = false };
            indicator.SetBinding(CheckBox.IsCheckedProperty, statusPath);
            return indicator;
        }

        private static VerticalStackLayout CreateNumpadField(string highlightPath, NumPadListType numPadType, string enabledPath)
        {
            var field = new VerticalStackLayout();
            // While the value at highlightPath equals true, the field turns light gray; when the
            // value changes, the setter is undone and the background returns to its earlier value.
            field.Triggers.Add(new DataTrigger(typeof(VerticalStackLayout))
            {
                Binding = new Binding(highlightPath),
                Value = true,
                Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.LightGray } }
            });

            // Each field passes its own numPadType as the parameter, so one shared
            // ShowNumpadCommand can tell which value list to open.
            var tap = new TapGestureRecognizer { CommandParameter = numPadType };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowNumpadCommand");
            field.GestureRecognizers.Add(tap);

            field.SetBinding(VisualElement.IsEnabledProperty, enabledPath);
            return field;
        }

        private static CheckBox CreateMonitorCheckBox()
        {
            var checkBox = new CheckBox();
            // Monitor checkboxes can change only while IsEdit is true; each row binds IsChecked to
            // its own path after this returns.
            checkBox.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
            return checkBox;
        }
    }
}
