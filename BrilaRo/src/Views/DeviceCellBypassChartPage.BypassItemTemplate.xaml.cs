/*
 * Builds in code the row template for a list of per-node bypass readings. Each row is a
 * four-column grid holding a two-digit node number, a bar for the bypass current, and two text
 * columns run through a shared converter. Binding paths use CellNodeBypassItemModel member names
 * and resolve against each row's binding context. Styles, colours and the converter come through
 * FindResource, which tries the page's dictionary before the application's.
 */
#nullable disable
namespace BrilaRo.Views;

using BrilaRo.Controls;
using BrilaRo.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class DeviceCellBypassChartPage
{
    private DataTemplate CreateBypassItemTemplate()
    {
        // The factory runs each time a row is created, so every row gets its own controls and
        // looks up its resources then.
        return new DataTemplate(() =>
        {
            // Fixed 30-unit column for the node number, then all remaining width for the bar, then
            // 50 units each for the amp and session amp-hour values.
            var layoutGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new(30),
                    new(GridLength.Star),
                    new(50),
                    new(50)
                }
            };

            var nodeLabel = new Label
            {
                FontFamily = "Inter600",
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("MicroLabelStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            // The format pads to two digits, so node 7 shows as "07".
            nodeLabel.SetBinding(Label.TextProperty, new Binding(nameof(CellNodeBypassItemModel.NodeID), stringFormat: "{0:00}"));
            layoutGrid.Add(nodeLabel, 0);

            // The bar's range runs from the fixed minimum of 0 up to the node's BypassAmpLimit
            // bound below.
            var bypassBar = new HorizontalBar
            {
                BarColor = (Color)FindResource("Accent6"),
                MinValue = 0
            };
            bypassBar.SetBinding(HorizontalBar.MaxValueProperty, new Binding(nameof(CellNodeBypassItemModel.BypassAmpLimit)));
            bypassBar.SetBinding(HorizontalBar.ValueProperty, new Binding($"{nameof(CellNodeBypassItemModel.BypassAmpDisplayValue)}.Value"));
            layoutGrid.Add(bypassBar, 1);

            var bypassAmpLabel = new Label
            {
                FontFamily = "Inter600",
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("MicroLabelStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            // Value and Format are bound together so the converter gets both and the text is
            // recomputed when either changes.
            bypassAmpLabel.SetBinding(Label.TextProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("DisplayValueConverter"),
                Bindings =
                {
                    new Binding($"{nameof(CellNodeBypassItemModel.BypassAmpDisplayValue)}.Value"),
                    new Binding($"{nameof(CellNodeBypassItemModel.BypassAmpDisplayValue)}.Format")
                }
            });
            layoutGrid.Add(bypassAmpLabel, 2);

            var bypassSessionAhLabel = new Label
            {
                FontFamily = "Inter600",
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("MicroLabelStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            bypassSessionAhLabel.SetBinding(Label.TextProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("DisplayValueConverter"),
                Bindings =
                {
                    new Binding($"{nameof(CellNodeBypassItemModel.BypassSessionAhDisplayValue)}.Value"),
                    new Binding($"{nameof(CellNodeBypassItemModel.BypassSessionAhDisplayValue)}.Format")
                }
            });
            layoutGrid.Add(bypassSessionAhLabel, 3);

            return layoutGrid;
        });
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        // The null-conditional and the comparison with true make a missing application and a
        // missing key both return null.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
