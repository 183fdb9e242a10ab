/*
 * Builds, in code, the row template for cell temperature items: a one-row grid whose labels bind
 * to an item's node ID, high and low temperatures and displayed cell temperature.
 */
using BrilaRo.Models;
using BrilaRo.ViewModels;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views
{
    public partial class DeviceCellTemperaturesPage : PageBase
    {
        private static DataTemplate CreateCellTemperatureItemTemplate()
        {
            // The factory runs each time a row view is created, so every row gets its own grid and
            // labels, bound to that row's item.
            return new DataTemplate(() =>
            {
                // Four star columns split the row width equally.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star)
                    }
                };

                var nodeLabel = new Label();
                nodeLabel.SetBinding(Label.TextProperty, nameof(CellNodeTemperatureItemModel.NodeID));
                grid.Add(nodeLabel, 0, 0);

                var hiTempLabel = new Label();
                hiTempLabel.SetBinding(Label.TextProperty, nameof(CellNodeTemperatureItemModel.HiTemp));
                grid.Add(hiTempLabel, 1, 0);

                var loTempLabel = new Label();
                loTempLabel.SetBinding(Label.TextProperty, nameof(CellNodeTemperatureItemModel.LoTemp));
                grid.Add(loTempLabel, 2, 0);

                var cellTempLabel = new Label();
                // This path shows the Value member of the CellTempDisplayValue object, not that
                // object itself.
                cellTempLabel.SetBinding(Label.TextProperty, nameof(CellNodeTemperatureItemModel.CellTempDisplayValue) + ".Value");
                grid.Add(cellTempLabel, 3, 0);

                return grid;
            });
        }
    }
}
