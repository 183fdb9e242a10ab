/*
 * Builds a row of back button and title over a thin line. The title and the button's visibility
 * bind to this view. The button's command binds to the inherited binding context.
 */
namespace BrilaRo.Controls;

/// <summary>
/// A section header line: the Title, with a back arrow in front when IsHasBack; the arrow runs the
/// page view model's GoBackCommand.
/// </summary>
public class LineHeader : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(LineHeader), string.Empty);

    public static readonly BindableProperty IsHasBackProperty =
        BindableProperty.Create(nameof(IsHasBack), typeof(bool), typeof(LineHeader), false);

    public LineHeader()
    {
        var back = new ImageButton { Source = "ic_back_button", WidthRequest = 32, HeightRequest = 32, BackgroundColor = Colors.Transparent };
        // The default IsHasBack is false, so the arrow is hidden unless a page asks for it.
        back.SetBinding(IsVisibleProperty, new Binding(nameof(IsHasBack), source: this));
        // No source is given, so the path resolves on the inherited BindingContext. A view model
        // without GoBackCommand leaves the button without a command.
        back.SetBinding(ImageButton.CommandProperty, "GoBackCommand");

        var title = new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, TextColor = Colors.White, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

        var line = new BoxView { HeightRequest = 1, Color = Colors.Gray };
        var row = new HorizontalStackLayout { Spacing = 8, Children = { back, title } };
        Content = new VerticalStackLayout { Spacing = 4, Children = { row, line } };
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public bool IsHasBack
    {
        get => (bool)GetValue(IsHasBackProperty);
        set => SetValue(IsHasBackProperty, value);
    }
}
