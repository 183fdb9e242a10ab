/*
 * Builds the visual for one row of a cell temperature list: a four-column grid with a node number,
 * a bar scaled between low and high temperatures, and two converter-formatted temperature labels.
 * LoadDataTemplate creates and binds the controls, fetching each style, color and converter
 * through FindResource, which searches parentValues and then the application resources. Those keys
 * must be reachable before LoadDataTemplate runs, or it throws.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using BrilaRo.Controls;
namespace BrilaRo.Views;
	public partial class DeviceCellTemperaturesPage : BrilaRo.Views.PageBase
	{
		
		/// <summary>
		/// Object: <see cref="T:Microsoft.Maui.Controls.DataTemplate" />
		/// </summary>
		private sealed partial class CellTemperatureRowTemplate
		{
			/// <summary>
			/// The elements the row is built under, nearest first; resources are looked up through them.
			/// </summary>
			internal object[] parentValues = System.Array.Empty<object>();
			internal DeviceCellTemperaturesPage root;

			internal object LoadDataTemplate()
			{
				var grid = new Grid();
				// The columns are 30 units for the node number, star for the bar, and 50 each for
				// the cell and bypass temperatures, so a 330-wide row gives the bar 330 - 30 - 50
				// - 50 = 200.
				grid.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(new GridLength(30d)), new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(50d)), new ColumnDefinition(new GridLength(50d)));

				var nodeLabel = new Label();
				nodeLabel.FontFamily = "Inter600";
				nodeLabel.HorizontalOptions = LayoutOptions.Center;
				nodeLabel.Style = (Style)FindResource("MicroLabelStyle");
				// The "00" format pads to two digits, so NodeID 7 shows as "07", while 123 stays
				// "123".
				nodeLabel.SetBinding(Label.TextProperty, new Binding("NodeID", stringFormat: "{0:00}"));
				nodeLabel.VerticalOptions = LayoutOptions.Center;
				// No column is set, so the label sits in column 0.
				grid.Children.Add(nodeLabel);

				var temperatureBar = new HorizontalBar();
				Grid.SetColumn(temperatureBar, 1);
				temperatureBar.BarColor = (Color)FindResource("Accent7");
				// The bar spans LoTemp to HiTemp and is filled by the same value that the cell
				// temperature label shows.
				temperatureBar.SetBinding(HorizontalBar.MaxValueProperty, new Binding("HiTemp"));
				temperatureBar.SetBinding(HorizontalBar.MinValueProperty, new Binding("LoTemp"));
				temperatureBar.SetBinding(HorizontalBar.ValueProperty, new Binding("CellTempDisplayValue.Value"));
				grid.Children.Add(temperatureBar);

				var cellTempLabel = new Label();
				Grid.SetColumn(cellTempLabel, 2);
				cellTempLabel.FontFamily = "Inter600";
				cellTempLabel.HorizontalOptions = LayoutOptions.Center;
				cellTempLabel.Style = (Style)FindResource("MicroLabelStyle");
				cellTempLabel.VerticalOptions = LayoutOptions.Center;
				var cellTempBinding = new MultiBinding();
				cellTempBinding.Converter = (IMultiValueConverter)FindResource("DisplayValueConverter");
				// The converter receives Value and Format in the order they are added here.
				cellTempBinding.Bindings.Add(new Binding("CellTempDisplayValue.Value"));
				cellTempBinding.Bindings.Add(new Binding("CellTempDisplayValue.Format"));
				cellTempLabel.SetBinding(Label.TextProperty, cellTempBinding);
				grid.Children.Add(cellTempLabel);

				var bypassTempLabel = new Label();
				Grid.SetColumn(bypassTempLabel, 3);
				bypassTempLabel.FontFamily = "Inter600";
				bypassTempLabel.HorizontalOptions = LayoutOptions.Center;
				bypassTempLabel.Style = (Style)FindResource("MicroLabelStyle");
				bypassTempLabel.VerticalOptions = LayoutOptions.Center;
				var bypassTempBinding = new MultiBinding();
				bypassTempBinding.Converter = (IMultiValueConverter)FindResource("DisplayValueConverter");
				bypassTempBinding.Bindings.Add(new Binding("BypassTempDisplayValue.Value"));
				bypassTempBinding.Bindings.Add(new Binding("BypassTempDisplayValue.Format"));
				bypassTempLabel.SetBinding(Label.TextProperty, bypassTempBinding);
				grid.Children.Add(bypassTempLabel);

				return grid;
			}

			private object FindResource(string key)
			{
				// The first match wins, so a key on a nearer element hides the same key further
				// out and in the application.
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}
				// If there is no current application, the lookup falls through to the exception.
				var applicationResources = Application.Current?.Resources;
				if (applicationResources != null && applicationResources.TryGetValue(key, out var applicationValue))
				{
					return applicationValue;
				}
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
    }
