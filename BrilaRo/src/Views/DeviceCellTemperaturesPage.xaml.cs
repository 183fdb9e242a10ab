/*
 * Builds the cell temperature page in code, with styles and converters taken from page resources
 * and then application resources. A summary of charge, power and min/max/average cell temperatures
 * sits above a list bound to Items. Each row is built by CellTemperatureRowTemplate, which finds
 * resources through the parent chain.
 */
using System.Collections.Generic;
using Garlelio.Common.Enums;
using Garlelio.Localization;
using BrilaRo.Controls;
using BrilaRo.Models;
using BrilaRo.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace BrilaRo.Views;

public partial class DeviceCellTemperaturesPage : PageBase
{
	/// <summary>
	/// The cell list, registered under this name in the page's name scope.
	/// </summary>
	private CollectionView MainCollectionView;

	/// <summary>
	/// Builds the whole page in code; resources resolve against page then application, throwing
	/// KeyNotFoundException if neither has the key.
	/// </summary>
	public DeviceCellTemperaturesPage()
	{
		// Runs the code-built layout below, so any missing resource key throws here and the page
		// is never constructed.
		InitializeComponent();
	}

	/// <summary>
	/// Builds the page tree in code; must run before binding context use since MainCollectionView
	/// is assigned here.
	/// </summary>
	private void InitializeComponent()
	{
		T Resource<T>(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return (T)value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return (T)value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}

		Span TextSpan(string fontFamily, string text) => new Span { FontFamily = fontFamily, Text = text };

		Span BoundSpan(string fontFamily, BindingBase binding)
		{
			var span = new Span { FontFamily = fontFamily };
			span.SetBinding(Span.TextProperty, binding);
			return span;
		}

		MultiBinding DisplayValueBinding(string property) => new MultiBinding
		{
			Converter = Resource<IMultiValueConverter>("DisplayValueConverter"),
			Bindings = { new Binding($"{property}.Value"), new Binding($"{property}.Format") },
		};

		Label TemperatureValueLabel(string property) => new Label
		{
			Style = Resource<Style>("DevicePropertyValue"),
			FormattedText = new FormattedString
			{
				Spans =
				{
					BoundSpan("Inter700", DisplayValueBinding(property)),
					TextSpan("Inter300", " "),
					BoundSpan("Inter300", new Binding($"{property}.Unit")),
				},
			},
		};

		Label TemperatureCellLabel(string prefix, string idPath, Color idColor)
		{
			var idSpan = BoundSpan("Inter700", new Binding(idPath));
			idSpan.TextColor = idColor;
			return new Label
			{
				Style = Resource<Style>("DevicePropertyName"),
				FormattedText = new FormattedString
				{
					Spans = { TextSpan("Inter300", prefix), idSpan },
				},
			};
		}

		VerticalStackLayout TemperatureColumn(int column, string property, Label nameLabel)
		{
			var stack = new VerticalStackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					new HorizontalStackLayout { Children = { TemperatureValueLabel(property) } },
					nameLabel,
				},
			};
			Grid.SetColumn(stack, column);
			return stack;
		}

		SetValue(ContentDisplayModeProperty, ContentDisplayMode.Full);
		SetBinding(IsMenuVisibleProperty, new Binding("IsMenuVisible"));
		SetValue(TopPageModeProperty, PageMode.Back);

		CenterFooterContent.Add(new StatusIcons());

		var subItemTitleLabel = new Label
		{
			Margin = new Thickness(10),
			FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			HorizontalTextAlignment = TextAlignment.End,
			VerticalTextAlignment = TextAlignment.Center,
		};
		Grid.SetColumn(subItemTitleLabel, 1);
		subItemTitleLabel.SetBinding(Label.TextProperty, new Binding("StatusIconsViewModel.SubItemTitle"));
		RightFooterContent.Add(subItemTitleLabel);

		NavBarTitleContent.Add(new Grid
		{
			Children =
			{
				new Label
				{
					FontFamily = "Inter700",
					FontSize = 16,
					Text = AppResources.Title_DeviceDashboard,
					TextColor = Colors.White,
					VerticalTextAlignment = TextAlignment.Center,
				},
			},
		});

		var titleLabel = new Label
		{
			Margin = new Thickness(10, 0),
			FontFamily = "Inter400",
			FontSize = 16,
			Style = Resource<Style>("TitleLabelStyle"),
			Text = AppResources.Title_CellTemperatures,
			VerticalOptions = LayoutOptions.Center,
		};

		var batteryImage = new Image { HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
		batteryImage.SetBinding(Image.SourceProperty, new Binding("DeviceDisplay.ShuntSocHiRes.Value",
			converter: Resource<IValueConverter>("BatteryIconConverter"), converterParameter: "S"));

		var socBorder = new Border
		{
			Padding = new Thickness(15, 10),
			Style = Resource<Style>("BorderGlassEffectDefaultStyle"),
			Content = new VerticalStackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					batteryImage,
					new Label
					{
						FontSize = 8,
						HorizontalOptions = LayoutOptions.Center,
						Style = Resource<Style>("MicroLabelStyle"),
						FormattedText = new FormattedString
						{
							Spans =
							{
								BoundSpan("Inter400", DisplayValueBinding("DeviceDisplay.ShuntSocHiRes")),
								BoundSpan("Inter400", new Binding("DeviceDisplay.ShuntSocHiRes.Unit")),
							},
						},
					},
				},
			},
		};
		Grid.SetColumn(socBorder, 1);

		var dischargeImage = new Image { HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
		dischargeImage.SetBinding(Image.SourceProperty, new Binding("DeviceDisplay.DischargePowerRateState",
			converter: Resource<IValueConverter>("StatusIconConverter"),
			converterParameter: "LimPower|ic_status_discharge_limp,Normal|ic_status_discharge_on,Off|ic_status_discharge_off"));

		var dischargeBorder = new Border
		{
			Padding = new Thickness(15, 10),
			Style = Resource<Style>("BorderGlassEffectDefaultStyle"),
			Content = new VerticalStackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					dischargeImage,
					new Label
					{
						FontSize = 8,
						HorizontalOptions = LayoutOptions.Center,
						Style = Resource<Style>("MicroLabelStyle"),
						FormattedText = new FormattedString
						{
							Spans =
							{
								BoundSpan("Inter400", new Binding("DeviceDisplay.ShuntPowerVaText", stringFormat: "{0:N2}")),
								TextSpan("Inter400", " "),
								TextSpan("Inter400", AppResources.Lbl_UnitPowerWatt),
							},
						},
					},
				},
			},
		};
		Grid.SetColumn(dischargeBorder, 2);

		var titleGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Auto)),
			ColumnSpacing = 8,
			Children = { titleLabel, socBorder, dischargeBorder },
		};

		var temperatureGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(new GridLength(0.5, GridUnitType.Star)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star)),
			Children =
			{
				new Image
				{
					HeightRequest = 27,
					Source = ImageSource.FromFile("ic_dash_temp"),
					Style = Resource<Style>("DeviceImageStyle"),
				},
				TemperatureColumn(1, "DeviceDisplay.MinCellTemp",
					TemperatureCellLabel("Min @ ", "DeviceDisplay.MinCellTempId", Resource<Color>("ChartValueColor"))),
				TemperatureColumn(2, "DeviceDisplay.MaxCellTemp",
					TemperatureCellLabel("Max @ ", "DeviceDisplay.MaxCellTempId", Resource<Color>("Yellow"))),
				TemperatureColumn(3, "DeviceDisplay.AvgCellTemp",
					new Label { Style = Resource<Style>("DevicePropertyName"), Text = AppResources.Lbl_AvgTemp }),
			},
		};

		var temperatureBorder = new Border
		{
			Style = Resource<Style>("BorderGlassEffectDefaultStyle"),
			Content = new Grid
			{
				Padding = new Thickness(20, 12),
				RowSpacing = 8,
				Children = { temperatureGrid },
			},
		};
		Grid.SetRow(temperatureBorder, 1);

		var summaryGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)),
			RowSpacing = 8,
			Children = { titleGrid, temperatureBorder },
		};

		var heartbeat = new HeartbeatRxControl();
		Grid.SetColumnSpan(heartbeat, 2);
		heartbeat.SetBinding(HeartbeatRxControl.ActiveProperty, new Binding("DeviceConnected"));
		heartbeat.SetBinding(HeartbeatRxControl.DeviceTimeProperty, new Binding("DeviceTime"));
		heartbeat.SetBinding(HeartbeatRxControl.RxTimeProperty, new Binding("DeviceDisplay.CellNodeStatusRxTime"));

		var temperatureUnitLabel = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Center,
			Style = Resource<Style>("MicroLabelStyle"),
			Text = AppResources.Lbl_UnitTemperatureCelsius,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetColumn(temperatureUnitLabel, 2);

		var bypassLabel = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Center,
			Style = Resource<Style>("MicroLabelStyle"),
			Text = "Byp",
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetColumn(bypassLabel, 3);

		var listHeader = new Grid
		{
			Padding = new Thickness(0),
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(new GridLength(30)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(50)),
				new ColumnDefinition(new GridLength(50))),
			Children = { heartbeat, temperatureUnitLabel, bypassLabel },
		};

		var collectionView = new CollectionView
		{
			SelectionMode = SelectionMode.None,
			ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 8 },
			Header = listHeader,
			Footer = new Grid(),
			StyleId = "MainCollectionView",
		};
		collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

		var nameScope = Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new Microsoft.Maui.Controls.Internals.NameScope();
		Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("MainCollectionView", collectionView);
		MainCollectionView = collectionView;

		var listGrid = new Grid
		{
			Padding = new Thickness(0, 12),
			Children = { collectionView },
		};
		Grid.SetRow(listGrid, 2);

		var contentGrid = new Grid
		{
			IgnoreSafeArea = true,
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)),
			RowSpacing = 10,
			Style = Resource<Style>("MainGridStyle"),
			Children = { summaryGrid, listGrid },
		};

		var rootGrid = new Grid
		{
			IgnoreSafeArea = true,
			Children = { contentGrid },
		};

		var itemTemplate = new DataTemplate();
		var itemTemplateLoader = new CellTemperatureRowTemplate
		{
			parentValues = new object[] { itemTemplate, collectionView, listGrid, contentGrid, rootGrid, this },
			root = this,
		};
		itemTemplate.LoadTemplate = itemTemplateLoader.LoadDataTemplate;
		collectionView.ItemTemplate = itemTemplate;

		PageContent.Add(rootGrid);
	}
}
