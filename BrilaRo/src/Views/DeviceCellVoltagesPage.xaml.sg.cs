/*
 * Builds one row view for a cell-voltage list in code, laid out in four columns: a two-digit node
 * number, a horizontal bar, a formatted voltage text and a round status dot. Each control binds to
 * properties of whatever binding context the row receives, and the bar and the text share the same
 * value path. Styles, colors and the converter are looked up through a helper that checks page
 * resources before application resources.
 */
#pragma warning disable
using System.Collections.Generic;
using BrilaRo.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace BrilaRo.Views
{
	public partial class DeviceCellVoltagesPage : global::BrilaRo.Views.PageBase
	{
		private View CreateCellVoltageItemView()
		{
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(30)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(new GridLength(50)),
					new ColumnDefinition(new GridLength(50))
				},
				ColumnSpacing = 0
			};

			var nodeLabel = new Label
			{
				FontFamily = "Inter600",
				HorizontalOptions = LayoutOptions.Center,
				Style = (Style)FindStaticResource("MicroLabelStyle"),
				VerticalOptions = LayoutOptions.Center
			};
			// The "00" format pads to two digits, so a NodeID of 7 shows as "07".
			nodeLabel.SetBinding(Label.TextProperty, new Binding("NodeID", stringFormat: "{0:00}"));
			// No column is set, so the label stays in column 0, the fixed 30-unit column.
			grid.Children.Add(nodeLabel);

			var voltageBar = new HorizontalBar();
			Grid.SetColumn(voltageBar, 1);
			voltageBar.BarColor = (Color)FindStaticResource("Accent4");
			// The bar's range comes from two bound limits rather than fixed numbers, so each row
			// scales against its own bound values.
			voltageBar.SetBinding(HorizontalBar.MaxValueProperty, new Binding("VoltHVA"));
			voltageBar.SetBinding(HorizontalBar.MinValueProperty, new Binding("VoltLVA"));
			voltageBar.SetBinding(HorizontalBar.ValueProperty, new Binding("VoltDisplayValue.Value"));
			grid.Children.Add(voltageBar);

			var voltageLabel = new Label
			{
				FontFamily = "Inter600",
				HorizontalOptions = LayoutOptions.Center,
				Style = (Style)FindStaticResource("MicroLabelStyle"),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(voltageLabel, 2);
			// The converter gets the value first and the format second, in the order the bindings
			// are added below.
			var voltageBinding = new MultiBinding
			{
				Converter = (IMultiValueConverter)FindStaticResource("DisplayValueConverter")
			};
			voltageBinding.Bindings.Add(new Binding("VoltDisplayValue.Value"));
			voltageBinding.Bindings.Add(new Binding("VoltDisplayValue.Format"));
			voltageLabel.SetBinding(Label.TextProperty, voltageBinding);
			grid.Children.Add(voltageLabel);

			var statusDot = new Border
			{
				HeightRequest = 10,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 10,
				StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
			};
			Grid.SetColumn(statusDot, 3);
			statusDot.SetBinding(VisualElement.BackgroundColorProperty, new Binding("StatusColor"));
			grid.Children.Add(statusDot);

			return grid;
		}

		private object FindStaticResource(string key)
		{
			// A key found in the page's own resources wins over the same key at application level.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// A missing key throws instead of returning null, so row creation fails at once.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
