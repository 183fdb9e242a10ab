/*
 * Builds the time-sync settings page in code: the constructor assembles the view tree, then
 * assigns the view model, against which every binding and tap command resolves. Controls bind to
 * IsEdit to switch between read-only and editable modes.
 */
using Garlelio.Common.Enums;
using Garlelio.Data.Models;
using Garlelio.Localization;
using BrilaRo.Controls;
using BrilaRo.ViewModels.Tools;

namespace BrilaRo.Views.Tools;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TimeSyncPage : PageBase
{
	public TimeSyncPage(TimeSyncPageViewModel model)
	{
		InitializeComponent();
		BindingContext = model;
	}

	private void InitializeComponent()
	{
		SetValue(PageBase.ContentDisplayModeProperty, ContentDisplayMode.Fill);
		SetBinding(PageBase.IsMenuVisibleProperty, new Binding("IsMenuVisible"));
		SetValue(PageBase.TopPageModeProperty, PageMode.SubPage);
		SetValue(PageBase.WithBackButtonProperty, false);

		var SectionHR = new Style(typeof(Button))
		{
			Setters = {
							new Setter { Property = View.MarginProperty, Value = new Thickness(5) },
							new Setter { Property = Button.CornerRadiusProperty, Value = 1 },
							new Setter { Property = HeightRequestProperty, Value = 30d }
						}
		};

		this.Resources.Add("btnHr", SectionHR);
		CenterFooterContent.Add(new StatusIcons());
		var subItemTitle = new Label
		{
			Margin = 10,
			FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			HorizontalTextAlignment = TextAlignment.End,
			VerticalTextAlignment = TextAlignment.Center
		};
		Grid.SetColumn(subItemTitle, 1);
		subItemTitle.SetBinding(Label.TextProperty, new Binding("StatusIconsViewModel.SubItemTitle"));
		RightFooterContent.Add(subItemTitle);
		NavBarTitleContent.Add(new Grid
		{
			Children =
			{
				new Label
				{
					FontFamily = "Inter700",
					FontSize = 16,
					Text = AppResources.Title_TimeSync,
					TextColor = Colors.White,
					VerticalTextAlignment = TextAlignment.Center
				}
			}
		});

		var resultCard = new ResultCard
		{
			Margin = 10
		};
		resultCard.SetBinding(ResultCard.MessageProperty, new Binding("StatusMessage"));
		resultCard.SetBinding(ResultCard.ResultTypeProperty, new Binding("StatusResult"));

		var gridEdit = new VerticalStackLayout
		{
			Margin = 10,
			Spacing = 5
		};
		gridEdit.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowEdit"));

		var edit = new Border
		{
			Background = GetBrush("Accent3"),
			Style = (Style)GetResource("BorderDefaultButtonStyle"),
			GestureRecognizers =
					{
						TapCommand("EditCommand")
					},
			Content = new Label()
			{
				Style = (Style)GetResource("ConfigLabelQuickLinkStyle"),
				Text = AppResources.Lbl_Edit
			}
		};
		var save = new Border
		{
			Background = GetBrush("PersianGreen"),
			Style = (Style)GetResource("BorderDefaultButtonStyle"),
			GestureRecognizers =
					{
						TapCommand("SaveCommand")
					},
			Content = new Label()
			{
				Style = (Style)GetResource("ConfigLabelQuickLinkStyle"),
				Text = AppResources.Btn_Save
			}
		};
		var undo = new Label()
		{
			Style = (Style)GetResource("LabelHyperlinkStyle"),
			Text = AppResources.Lbl_Undo,
			GestureRecognizers =
							{
								TapCommand("UndoCommand")
							}
		};
		var border = new Border
		{
			Style = (Style)GetResource("BorderPipeStyle")
		};
		var hypDefault = new Label
		{
			Style = (Style)GetResource("LabelHyperlinkStyle"),
			Text = AppResources.Lbl_Default,
			GestureRecognizers =
							{
								TapCommand("DefaultCommand")
							}
		};

		var HsLayout1 = new HorizontalStackLayout
		{
			Spacing = 10,
			Children =
			{
			edit
			}
		};
		HsLayout1.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEdit", converter: (IValueConverter)GetResource("InvertedBoolConverter")));
		var HsLayout2 = new HorizontalStackLayout
		{
			Spacing = 10,
			VerticalOptions = LayoutOptions.Fill,
			Children =
				{
				save,
				undo,
				border,
				hypDefault
				}
		};
		var gridSave = new Grid
		{
			Children =
				{
				HsLayout2
				}
		};
		gridSave.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEdit"));
		gridEdit.Children.Add(HsLayout1);
		gridEdit.Children.Add(gridSave);

		var settingsGrid = new Grid
		{
			ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Star)
				},
			ColumnSpacing = 10,
			RowDefinitions =
				{
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
				},
			RowSpacing = 10
		};

		settingsGrid.AddWithSpan(new Label
		{
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigHeaderStyle"),
			Text = "Configuration",
			VerticalOptions = LayoutOptions.Center
		}, 0, 0, 1, 2);

		var selectTimeZones = new Border
		{
			Margin = 10,
			Background = GetBrush("Accent3"),
			HeightRequest = 40,
			Style = (Style)GetResource("BorderDefaultButtonStyle"),
			WidthRequest = 150,
			GestureRecognizers =
								{
									TapCommand("OpenItemsSelectionCommand")
								},
			Content = new Label()
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Style = (Style)GetResource("ConfigLabelQuickLinkStyle"),
				Text = "Select TimeZones",
				TextColor = new Color(1f, 1f, 1f, 1f),
			}
		};
		selectTimeZones.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEdit"));
		settingsGrid.AddWithSpan(selectTimeZones, 0, 2, 1, 2);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "TimeZone Location",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 1, 0, 2, 2);

		var locationId = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			VerticalOptions = LayoutOptions.Center
		};
		locationId.SetBinding(Label.TextProperty, new Binding("TimeSyncModel.SelectedTimeZone.LocationID"));
		settingsGrid.AddWithSpan(locationId, 1, 2, 1, 2);

		var locationName = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			VerticalOptions = LayoutOptions.Center
		};
		locationName.SetBinding(Label.TextProperty, new Binding("TimeSyncModel.SelectedTimeZone.LocationName"));
		settingsGrid.AddWithSpan(locationName, 2, 2, 1, 2);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Flags",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 3, 0, 1, 4);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Web Sync Enabled",
			VerticalOptions = LayoutOptions.Center
		}, 4, 0, 1, 3);

		var webSync = new CustomToggleView
		{
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		};
		webSync.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEdit"));
		webSync.SetBinding(CustomToggleView.IsOnProperty, new Binding("TimeSyncModel.Setup.HasWebSync", BindingMode.TwoWay));
		settingsGrid.AddWithSpan(webSync, 4, 3);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Daylight Savings",
			VerticalOptions = LayoutOptions.Center
		}, 5, 0, 1, 3);

		var daylightSavings = new CustomToggleView
		{
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		};
		daylightSavings.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEdit"));
		daylightSavings.SetBinding(CustomToggleView.IsOnProperty, new Binding("TimeSyncModel.Setup.HasDST", BindingMode.TwoWay));
		settingsGrid.AddWithSpan(daylightSavings, 5, 3);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Device",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 6, 0, 1, 2);

		var deviceTime = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			VerticalOptions = LayoutOptions.Center
		};
		deviceTime.SetBinding(Label.TextProperty, new Binding("TimeSyncModel.RxTime"));
		settingsGrid.AddWithSpan(deviceTime, 6, 1, 1, 3);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Computer",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 7, 0, 1, 2);

		var computerTime = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			VerticalOptions = LayoutOptions.Center
		};
		computerTime.SetBinding(Label.TextProperty, new Binding("TimeSyncModel.LocalPcTime"));
		settingsGrid.AddWithSpan(computerTime, 7, 1, 1, 3);

		settingsGrid.AddWithSpan(new Border
		{
			Background = new SolidColorBrush(new Color(217, 217, 217, 179)),
			HeightRequest = 1,
			HorizontalOptions = LayoutOptions.Fill,
			Opacity = 1.0
		}, 8, 0, 1, 4);

		settingsGrid.AddWithSpan(new Label
		{
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigHeaderStyle"),
			Text = "Miscellaneous",
			VerticalOptions = LayoutOptions.Center
		}, 9, 0, 1, 4);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Area",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 10, 0, 1, 2);

		var areaPicker = new EditableLabelPicker
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		areaPicker.SetBinding(EditableLabelPicker.CommandProperty, new Binding("ShowNumpadCommand"));
		areaPicker.SetValue(EditableLabelPicker.CommandParameterProperty, NumPadListType.Area);
		areaPicker.SetBinding(EditableLabelPicker.EditModeProperty, new Binding("IsEdit"));
		areaPicker.SetBinding(EditableLabelPicker.ValueProperty, new Binding("TimeSyncModel.Setup.AreaID", stringFormat: "{0:F1}"));
		settingsGrid.AddWithSpan(areaPicker, 10, 2, 1, 2);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Location",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 11, 0, 1, 2);

		var locationPicker = new EditableLabelPicker
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		locationPicker.SetBinding(EditableLabelPicker.CommandProperty, new Binding("ShowNumpadCommand"));
		locationPicker.SetValue(EditableLabelPicker.CommandParameterProperty, NumPadListType.Location);
		locationPicker.SetBinding(EditableLabelPicker.EditModeProperty, new Binding("IsEdit"));
		locationPicker.SetBinding(EditableLabelPicker.ValueProperty, new Binding("TimeSyncModel.Setup.LocationID", stringFormat: "{0:F1}"));
		settingsGrid.AddWithSpan(locationPicker, 11, 2, 1, 2);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Server",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 12, 0, 1, 2);

		var server = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			VerticalOptions = LayoutOptions.Center
		};
		server.SetBinding(Label.TextProperty, new Binding("TimeSyncModel.Setup.Server"));
		settingsGrid.AddWithSpan(server, 12, 2, 1, 2);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "TimeZone Rule",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 13, 0, 1, 2);

		var tzRule = new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			VerticalOptions = LayoutOptions.Center
		};
		tzRule.SetBinding(Label.TextProperty, new Binding("TimeSyncModel.Setup.TzRule"));
		settingsGrid.AddWithSpan(tzRule, 13, 2, 1, 2);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Ignore OnBoard RTC Sync",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 14, 0, 1, 3);

		var ignoreRtc = new CustomToggleView
		{
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		};
		ignoreRtc.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEdit"));
		ignoreRtc.SetBinding(CustomToggleView.IsOnProperty, new Binding("TimeSyncModel.Setup.DisableSyncExtRtc", BindingMode.TwoWay));
		settingsGrid.AddWithSpan(ignoreRtc, 14, 3);

		settingsGrid.AddWithSpan(new Label
		{
			FontFamily = "Inter400",
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)GetResource("LabelConfigTitleStyle"),
			Text = "Prevent Toolkit AutoSync",
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalOptions = LayoutOptions.Center
		}, 15, 0, 1, 3);

		var preventAutoSync = new CustomToggleView
		{
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		};
		preventAutoSync.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEdit"));
		preventAutoSync.SetBinding(CustomToggleView.IsOnProperty, new Binding("TimeSyncModel.Setup.DisableSyncToolkit", BindingMode.TwoWay));
		settingsGrid.AddWithSpan(preventAutoSync, 15, 3);

		settingsGrid.AddWithSpan(new Border
		{
			Background = new SolidColorBrush(new Color(217, 217, 217, 179)),
			HeightRequest = 1,
			HorizontalOptions = LayoutOptions.Fill,
			Opacity = 1.0
		}, 16, 0, 1, 4);

		settingsGrid.AddWithSpan(new Border
		{
			Margin = 10,
			Background = GetBrush("Accent3"),
			HeightRequest = 40,
			Style = (Style)GetResource("BorderDefaultButtonStyle"),
			WidthRequest = 200,
			GestureRecognizers =
							{
								TapCommand("ExecuteClickSyncCommand")
							},
			Content = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Style = (Style)GetResource("ConfigLabelQuickLinkStyle"),
				Text = "Force sync to Computer Time",
				TextColor = new Color(1f, 1f, 1f, 1f)
			}
		}, 17, 0, 1, 4);

		var glassBorder = new Border
		{
			Padding = 20,
			Opacity = 0.7,
			Style = (Style)GetResource("BorderGlassEffectDefaultStyle"),
			Content = new ScrollView
			{
				Content = settingsGrid
			}
		};

		var contentGrid = new Grid
		{
			Margin = 10,
			RowDefinitions =
				{
					new RowDefinition(GridLength.Star)
				},
			Children =
				{
					glassBorder
				}
		};

		var mainGrid = new Grid
		{
			RowDefinitions =
				{
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Star)
				}
		};
		mainGrid.AddWithSpan(resultCard, 0, 0);
		mainGrid.AddWithSpan(gridEdit, 1, 0);
		mainGrid.AddWithSpan(contentGrid, 2, 0);

		PageContent.Add(new Grid
		{
			Children =
				{
					mainGrid
				}
		});
	}

	private object GetResource(string key)
	{
		// Page resources win over application ones; an unknown key returns null.
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}

	/// <summary>
	/// Color resources are wrapped in a SolidColorBrush.
	/// </summary>
	private Brush GetBrush(string key) => GetResource(key) switch
	{
		Brush brush => brush,
		Color color => new SolidColorBrush(color),
		_ => null
	};

	private static TapGestureRecognizer TapCommand(string path)
	{
		var tap = new TapGestureRecognizer();
		tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(path));
		return tap;
	}
}
