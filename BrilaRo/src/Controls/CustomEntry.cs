/*
 * Stacks a Label over an inner Entry and binds both to this view's own properties with source:
 * this. Title, Keyboard and IsReadOnly flow into the children, while Text travels both ways
 * between the Entry and whatever the page binds to Text.
 */
namespace BrilaRo.Controls;

/// <summary>
/// A titled text field: the Title above, the Entry below. Text binds two-way by default.
/// </summary>
public class CustomEntry : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomEntry), string.Empty);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntry), string.Empty, BindingMode.TwoWay);

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(CustomEntry), Keyboard.Default);

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(CustomEntry), false);

    /// <summary>
    /// Protected so derived views can reach it. CustomEntryPassword casts Content to
    /// VerticalStackLayout and moves this Entry into a grid, so changing the layout built below
    /// affects that class.
    /// </summary>
    protected readonly Entry Entry;

    public CustomEntry()
    {
        var title = new Label { FontSize = 12, TextColor = Colors.LightGray };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

        Entry = new Entry { TextColor = Colors.White };
        // Two-way here and two-way by default on TextProperty, so a typed character reaches Text
        // and then the page's bound source.
        Entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
        Entry.SetBinding(Entry.KeyboardProperty, new Binding(nameof(Keyboard), source: this));
        Entry.SetBinding(Entry.IsReadOnlyProperty, new Binding(nameof(IsReadOnly), source: this));

        Content = new VerticalStackLayout { Spacing = 2, Children = { title, Entry } };
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }
}
