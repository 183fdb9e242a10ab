/*
 * Builds the state-of-charge configuration page in C# instead of XAML, as a single constructor
 * that creates every control and binds it by property path to the injected
 * StateOfChargeControlPageViewModel. The page is a five-row grid. The top four rows hold, in
 * order, a status bar, an edit button, general device settings and a save/undo/default bar. The
 * last row scrolls and holds the SoC limit 1 section. Edit mode is driven by the view model's
 * IsEdit flag: it shows the edit bar, disables the edit button through an inverted converter, and
 * enables the picker button and the monitor checkbox.
 */
using BrilaRo.Base;
using BrilaRo.Resources;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Core.ToolkitBase.Data.Types;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls.Shapes;


namespace BrilaRo.Views.Configuration;
public partial class StateOfChargeControlPage : PageBase
{
    /// <summary>
    /// One star column and four Auto rows followed by one Star row: the first four rows take their
    /// natural height, and only the scroll view placed in the fifth row takes the remaining space.
    /// Field initializers run before the constructor body, so this grid already exists when the
    /// constructor adds children to it.
    /// </summary>
    Grid pageContent = new Grid
    {
        ColumnDefinitions =
        {
            new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
        },
        RowDefinitions =
        {
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Star),
        },
    };

    /// <summary>
    /// Assigned in the constructor rather than at declaration, and kept as a field, so other
    /// members of the partial class can reach the SoC section after construction.
    /// </summary>
    StackLayout stackLayout;

    /// <summary>
    /// Builds the whole visual tree in one pass; nothing is rebuilt later, so layout changes happen
    /// only through bindings and triggers.
    /// </summary>
    public StateOfChargeControlPage(StateOfChargeControlPageViewModel vm)
    {
        // Every binding below uses a path without an explicit source, so each one resolves against
        // this view model once the element is in the page tree.
        BindingContext = vm;

        // Each style and colour lookup from this dictionary casts its result. A missing key or a
        // resource of the wrong type therefore throws during construction rather than falling back
        // to a default.
        var resources = Application.Current.Resources;

        // Star column then Auto column: the sub-item title takes whatever width the status message
        // leaves, and both wrap instead of clipping.
        var statusBar = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(GridLength.Auto),
            },
            ColumnSpacing = 8,
            Padding = new Thickness(16, 8)
        };
        // The whole status bar collapses when IsMenuVisible is false, and the Auto row above it
        // shrinks to nothing.
        statusBar.SetBinding(VisualElement.IsVisibleProperty, nameof(StateOfChargeControlPageViewModel.IsMenuVisible));

        var subItemTitle = new Label
        {
            TextColor = (Color)resources["White"],
            LineBreakMode = LineBreakMode.WordWrap
        };
        // A string path into a nested view model; unlike the nameof bindings, the compiler does
        // not check this one, so a rename will not be caught at build time.
        subItemTitle.SetBinding(Label.TextProperty, "StatusIconsViewModel.SubItemTitle");
        statusBar.Add(subItemTitle, 0, 0);

        var statusMessage = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap
        };
        statusMessage.SetBinding(Label.TextProperty, nameof(StateOfChargeControlPageViewModel.StatusMessage));
        // The converter maps the StatusResult value to a text colour, so the message colour
        // follows the outcome while the text comes from StatusMessage.
        statusMessage.SetBinding(Label.TextColorProperty, nameof(StateOfChargeControlPageViewModel.StatusResult), converter: (IValueConverter)resources["ResultTypeToColorConverter"]);
        statusBar.Add(statusMessage, 1, 0);

        var editButton = new Button
        {
            Text = AppResources.Lbl_Edit,
            HorizontalOptions = LayoutOptions.End,
            ImageSource = new FontImageSource
            {
                Glyph = Icons.Edit,
                FontFamily = "FontAwesomeSolid",
                Size = 16,
                Color = (Color)resources["White"]
            },
        };
        editButton.SetBinding(VisualElement.IsVisibleProperty, nameof(StateOfChargeControlPageViewModel.AllowEdit));
        // Because the binding is inverted, the button is enabled only while IsEdit is false. Once
        // editing starts it stays disabled until IsEdit returns to false, for example through Save
        // or Undo.
        editButton.SetBinding(VisualElement.IsEnabledProperty, nameof(StateOfChargeControlPageViewModel.IsEdit), converter: new InvertedBoolConverter());
        editButton.SetBinding(Button.CommandProperty, nameof(StateOfChargeControlPageViewModel.EditCommand));

        var deviceConnectedValue = new Label
        {
            HorizontalOptions = LayoutOptions.EndAndExpand,
            TextColor = (Color)resources["White"],
            LineBreakMode = LineBreakMode.WordWrap
        };
        // Shown to the right of its caption; EndAndExpand pushes the value to the far edge of the
        // horizontal stack.
        deviceConnectedValue.SetBinding(Label.TextProperty, nameof(StateOfChargeControlPageViewModel.DeviceConnected));

        var deviceTimeValue = new Label
        {
            HorizontalOptions = LayoutOptions.EndAndExpand,
            TextColor = (Color)resources["White"],
            LineBreakMode = LineBreakMode.WordWrap
        };
        deviceTimeValue.SetBinding(Label.TextProperty, nameof(StateOfChargeControlPageViewModel.DeviceTime));

        var collectRxTimeValue = new Label
        {
            HorizontalOptions = LayoutOptions.EndAndExpand,
            TextColor = (Color)resources["White"],
            LineBreakMode = LineBreakMode.WordWrap
        };
        // Nested string path through SocLimit.Setup; unlike the other two values, this one is
        // placed without a caption label.
        collectRxTimeValue.SetBinding(Label.TextProperty, "SocLimit.Setup.CollectRxTime");

        // Header, then three rows, each followed by a styled Line separator; the whole block sits
        // in an Auto row, so it never scrolls.
        var generalSettings = new StackLayout
        {
            Children =
            {
                new Label
                {
                    Text = AppResources.Title_GeneralSettings,
                    Style = (Style)resources["LabelConfigHeaderStyle"]
                },
                new StackLayout
                {
                    Children =
                    {
                        new HorizontalStackLayout()
                        {
                            new Label
                            {
                                Text = AppResources.Lbl_DeviceConnected
                            },
                            deviceConnectedValue
                        },
                        new Line
                        {
                            Style = (Style)resources["Line"]
                        },
                    }
                },
                new StackLayout
                {
                    Children =
                    {
                        new HorizontalStackLayout
                        {
                            new Label
                            {
                                Text = AppResources.Lbl_DeviceTime
                            },
                            deviceTimeValue
                        },
                        new Line
                        {
                            Style = (Style)resources["Line"]
                        },
                    }
                },
                new StackLayout
                {
                    Children =
                    {
                        collectRxTimeValue,
                        new Line
                        {
                            Style = (Style)resources["Line"]
                        },
                    }
                }
            }
        };

        // These three commands exist only inside editBar, so they are reachable only while IsEdit
        // is true.
        var saveButton = new Button { Text = AppResources.Btn_Save };
        saveButton.SetBinding(Button.CommandProperty, nameof(StateOfChargeControlPageViewModel.SaveCommand));

        var undoButton = new Button { Text = AppResources.Lbl_Undo };
        undoButton.SetBinding(Button.CommandProperty, nameof(StateOfChargeControlPageViewModel.UndoCommand));

        var defaultButton = new Button { Text = AppResources.Lbl_Default };
        defaultButton.SetBinding(Button.CommandProperty, nameof(StateOfChargeControlPageViewModel.DefaultCommand));

        var editBar = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 16
        };
        editBar.Add(saveButton);
        editBar.Add(undoButton);
        editBar.Add(defaultButton);
        // Visible only in edit mode. It is the mirror of the edit button's inverted IsEnabled
        // binding, so at any moment the user is offered either Edit or Save/Undo/Default.
        editBar.SetBinding(VisualElement.IsVisibleProperty, nameof(StateOfChargeControlPageViewModel.IsEdit));

        // Three columns: the title at natural width, the state text stretching in the middle and
        // right-aligned, and the picker button at natural width on the right.
        var setup1Header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(GridLength.Auto),
            },
            ColumnSpacing = 8
        };

        setup1Header.Add(new Label
        {
            Text = AppResources.Lbl_SoCLimit1,
            TextColor = (Color)resources["White"]
        }, 0, 0);

        // Gray3 is the base colour. The trigger below replaces it with LightOrange only while
        // IsOnState1 equals true, and the base colour returns when the value changes back.
        var stateText1 = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            HorizontalOptions = LayoutOptions.End,
            TextColor = (Color)resources["Gray3"],
            Triggers =
            {
                new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("SocLimit.Status.IsOnState1"),
                    Value = true,
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = resources["LightOrange"] }
                    }
                }
            }
        };
        // The trigger and this text binding are independent, so the colour and the text can update
        // separately.
        stateText1.SetBinding(Label.TextProperty, "SocLimit.StateText1");
        setup1Header.Add(stateText1, 1, 0);

        var openPickerButton = new Button
        {
            Text = AppResources.Lbl_BasedOn,
            ImageSource = new FontImageSource
            {
                Glyph = Icons.Edit,
                FontFamily = "FontAwesomeSolid",
                Size = 16,
                Color = (Color)resources["White"]
            },
        };
        openPickerButton.SetBinding(Button.CommandProperty, nameof(StateOfChargeControlPageViewModel.OpenPickerCommand));
        // A fixed enum value, so the shared OpenPickerCommand receives which picker list to open:
        // here, the based-on mode for limit 1.
        openPickerButton.CommandParameter = PickerListType.SocLimitBasedOnMode1;
        // Bound to IsEdit directly, with no converter, so the picker opens only in edit mode.
        openPickerButton.SetBinding(VisualElement.IsEnabledProperty, nameof(StateOfChargeControlPageViewModel.IsEdit));
        setup1Header.Add(openPickerButton, 2, 0);

        var basedOn1Value = new Label
        {
            FontSize = 12,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = (Color)resources["White"]
        };
        basedOn1Value.SetBinding(Label.TextProperty, "SocLimit.Setup.BasedOn1");

        // A fixed 64×36 box with 4 units of right padding; the stroke turns from DarkGrey8 to
        // LightOrange while SocLimit.OrigBasedOn1 equals true.
        var basedOn1Border = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            WidthRequest = 64,
            HeightRequest = 36,
            Padding = new Thickness(0, 0, 4, 0),
            Stroke = new SolidColorBrush((Color)resources["DarkGrey8"]),
            Content = basedOn1Value,
            Triggers =
            {
                new DataTrigger(typeof(Border))
                {
                    Binding = new Binding("SocLimit.OrigBasedOn1"),
                    Value = true,
                    Setters =
                    {
                        new Setter { Property = Border.StrokeProperty, Value = new SolidColorBrush((Color)resources["LightOrange"]) }
                    }
                }
            }
        };

        // Same box shape as basedOn1Border; its outline lights up LightOrange while
        // hasLoTriggered1 is true.
        var loEventBorder = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            WidthRequest = 64,
            HeightRequest = 36,
            Padding = new Thickness(0, 0, 4, 0),
            Stroke = new SolidColorBrush((Color)resources["DarkGrey8"]),
            Content = new Label
            {
                Text = AppResources.Lbl_Event1,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)resources["White"]
            },
            Triggers =
            {
                new DataTrigger(typeof(Border))
                {
                    Binding = new Binding("SocLimit.Status.hasLoTriggered1"),
                    Value = true,
                    Setters =
                    {
                        new Setter { Property = Border.StrokeProperty, Value = new SolidColorBrush((Color)resources["LightOrange"]) }
                    }
                }
            }
        };

        // Matches loEventBorder except that its trigger follows hasHiTriggered1, so the two boxes
        // can be highlighted independently.
        var hiEventBorder = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            WidthRequest = 64,
            HeightRequest = 36,
            Padding = new Thickness(0, 0, 4, 0),
            Stroke = new SolidColorBrush((Color)resources["DarkGrey8"]),
            Content = new Label
            {
                Text = AppResources.Lbl_Event1,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)resources["White"]
            },
            Triggers =
            {
                new DataTrigger(typeof(Border))
                {
                    Binding = new Binding("SocLimit.Status.hasHiTriggered1"),
                    Value = true,
                    Setters =
                    {
                        new Setter { Property = Border.StrokeProperty, Value = new SolidColorBrush((Color)resources["LightOrange"]) }
                    }
                }
            }
        };

        // Two equal star columns split the width 1:1, with the based-on box on the left and the
        // two event boxes on the right, in a single Auto-height row.
        var setup1Events = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto)
            },
            ColumnSpacing = 8
        };

        setup1Events.Add(new StackLayout
        {
            Children =
            {
                new Label
                {
                    Text = AppResources.Lbl_BasedOn
                },
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        basedOn1Border,
                    }
                },
                new Line
                {
                    Style = (Style)resources["Line"]
                }
            }
        }, 0, 0);

        setup1Events.Add(new StackLayout
        {
            Children =
            {
                new Label
                {
                    // The base text is the "add" caption, and the trigger below swaps it for the
                    // "remove" caption while hasLoTriggered1 is true.
                    Text = AppResources.Lbl_AddEventLo1,
                    Triggers =
                    {
                        new DataTrigger(typeof(Label))
                        {
                            Binding = new Binding("SocLimit.Status.hasLoTriggered1"),
                            Value = true,
                            Setters =
                            {
                                new Setter { Property = Label.TextProperty, Value = AppResources.Lbl_RemoveEventLo1 }
                            }
                        }
                    }
                },
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        loEventBorder,
                        hiEventBorder,
                    }
                },
                new Line
                {
                    Style = (Style)resources["Line"]
                }
            }
        }, 1, 0);

        // Two-way, so ticking the box writes straight back into SocLimit.Setup.MonitorSoc1; it is
        // enabled only while IsEdit is true.
        var monitorSoc1 = new CheckBox();
        monitorSoc1.SetBinding(VisualElement.IsEnabledProperty, nameof(StateOfChargeControlPageViewModel.IsEdit));
        monitorSoc1.SetBinding(CheckBox.IsCheckedProperty, "SocLimit.Setup.MonitorSoc1", BindingMode.TwoWay);

        // Columns: the checkbox, the caption, then two star columns sharing the remaining width in
        // a 1:6 ratio.
        var setup1Monitor = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(6, GridUnitType.Star)),
            },
            ColumnSpacing = 16
        };
        setup1Monitor.Add(monitorSoc1, 0, 0);
        setup1Monitor.Add(new Label
        {
            Text = AppResources.Lbl_Soc1,
            FontSize = 14,
            VerticalOptions = LayoutOptions.Center,
            TextColor = (Color)resources["White"],
            Margin = new Thickness(4, 0, 0, 0)
        }, 1, 0);

        // The SoC limit 1 section: header row, events row, monitor row and the four limit rows,
        // from cutout low up to cutout high.
        stackLayout = new StackLayout
        {
            Children =
            {
                new Label
                {
                    Text = AppResources.Title_SoCLimit,
                    Style = (Style)resources["LabelConfigHeaderStyle"]
                },
                new StackLayout
                {
                    Children =
                    {
                        setup1Header,
                        setup1Events,
                        setup1Monitor,
                        // The limits of SoC 1, as the named labels of StateOfChargeControlPage.NamedLabelBindings bind them.
                        NumpadButton(NumPadListType.SocLimitLoCutout1, "SocLimit.Setup.ShuntSocLoCutout1"),
                        NumpadButton(NumPadListType.SocLimitSoCLo1, "SocLimit.Setup.ShuntSocLo1"),
                        NumpadButton(NumPadListType.SocLimitSoCHi1, "SocLimit.Setup.ShuntSocHi1"),
                        NumpadButton(NumPadListType.SocLimitHiCutout1, "SocLimit.Setup.ShuntSocHiCutout1")
                    }
                }
            }
        };

        // Rows 0 to 3 are the Auto rows defined on pageContent; any extra row added here needs a
        // matching RowDefinition, or the scroll row index has to shift.
        pageContent.Add(statusBar, 0, 0);
        pageContent.Add(editButton, 0, 1);
        pageContent.Add(generalSettings, 0, 2);
        pageContent.Add(editBar, 0, 3);
        // Only this section sits in the Star row, so it alone scrolls while the status bar, edit
        // controls and general settings stay fixed.
        pageContent.Add(new ScrollView { Content = stackLayout }, 0, 4);

        // Setting Content last attaches the finished tree to the page in one step.
        Content = pageContent;
    }
}
