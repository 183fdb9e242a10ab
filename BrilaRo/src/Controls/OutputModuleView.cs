/*
 * Builds a settings row whose right side is either a value label or a switch, chosen by Type. Both
 * share the same grid cell and exactly one is visible. A tap anywhere on the row goes to OnTapped,
 * which acts by Type and returns early when the row is read-only.
 */
using System.Windows.Input;

namespace BrilaRo.Controls;

/// <summary>
/// What an OutputModuleView row shows on its right: a text value or an on/off switch.
/// </summary>
public enum OutputModuleViewType
{
    Text,
    /// <summary>
    /// Shows the switch and hides the value label.
    /// </summary>
    Toggle,
}

/// <summary>
/// One settings row: the Title on the left and, by Type, the value text (TextDesc) or a switch
/// (IsToggled, two-way) on the right. MakeReadOnly locks it. A clickable Text row runs Command with
/// CommandParameter when tapped; HorizontalInputClick lets a tap anywhere on a Toggle row flip it.
/// ReplaceWhiteSpace shows TextDesc without its white space.
/// </summary>
public class OutputModuleView : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(OutputModuleView), string.Empty);

    /// <summary>
    /// Both TextDesc and ReplaceWhiteSpace call UpdateText, so a change to either one refreshes the
    /// label.
    /// </summary>
    public static readonly BindableProperty TextDescProperty =
        BindableProperty.Create(nameof(TextDesc), typeof(string), typeof(OutputModuleView), string.Empty, propertyChanged: (b, o, n) => ((OutputModuleView)b).UpdateText());

    /// <summary>
    /// The Text default never fires this callback. The constructor's initial visibility (switch
    /// hidden, label shown) already matches it.
    /// </summary>
    public static readonly BindableProperty TypeProperty =
        BindableProperty.Create(nameof(Type), typeof(OutputModuleViewType), typeof(OutputModuleView), OutputModuleViewType.Text, propertyChanged: (b, o, n) => ((OutputModuleView)b).UpdateType());

    public static readonly BindableProperty IsToggledProperty =
        BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(OutputModuleView), false, BindingMode.TwoWay);

    public static readonly BindableProperty MakeReadOnlyProperty =
        BindableProperty.Create(nameof(MakeReadOnly), typeof(bool), typeof(OutputModuleView), false);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(OutputModuleView));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(OutputModuleView));

    public static readonly BindableProperty IsClickableProperty =
        BindableProperty.Create(nameof(IsClickable), typeof(bool), typeof(OutputModuleView), false);

    public static readonly BindableProperty HorizontalInputClickProperty =
        BindableProperty.Create(nameof(HorizontalInputClick), typeof(bool), typeof(OutputModuleView), false);

    public static readonly BindableProperty ReplaceWhiteSpaceProperty =
        BindableProperty.Create(nameof(ReplaceWhiteSpace), typeof(bool), typeof(OutputModuleView), false, propertyChanged: (b, o, n) => ((OutputModuleView)b).UpdateText());

    private readonly Label _value;
    private readonly Switch _switch;

    public OutputModuleView()
    {
        var title = new Label { TextColor = Colors.White, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

        _value = new Label { TextColor = Colors.White, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };

        _switch = new Switch { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, IsVisible = false };
        _switch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsToggled), BindingMode.TwoWay, source: this));
        // InvertedBoolConverter enables the switch only while MakeReadOnly is false.
        _switch.SetBinding(IsEnabledProperty, new Binding(nameof(MakeReadOnly), source: this, converter: new CommunityToolkit.Maui.Converters.InvertedBoolConverter()));

        var row = new Grid { Padding = new Thickness(0, 8), ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
        row.Add(title, 0);
        row.Add(_value, 1);
        // Same cell as the value label. UpdateType keeps only one of them visible.
        row.Add(_switch, 1);
        Content = row;

        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) => OnTapped();
        GestureRecognizers.Add(tap);
    }

    private void OnTapped()
    {
        // A read-only row ignores taps for both types.
        if (MakeReadOnly)
            return;
        if (Type == OutputModuleViewType.Toggle)
        {
            // Without HorizontalInputClick, a Toggle row changes only through the switch itself.
            // Flipping IsToggled here updates the switch through its two-way binding.
            if (HorizontalInputClick)
                IsToggled = !IsToggled;
        }
        else if (IsClickable && Command != null && Command.CanExecute(CommandParameter))
        {
            // A Text row acts only when IsClickable is set, a command is bound and CanExecute
            // accepts the parameter.
            Command.Execute(CommandParameter);
        }
    }

    private void UpdateText()
    {
        var text = TextDesc ?? string.Empty;
        // Example: with ReplaceWhiteSpace set, "1 2 3" shows as "123". A null TextDesc shows an
        // empty label.
        _value.Text = ReplaceWhiteSpace ? string.Concat(text.Where(c => !char.IsWhiteSpace(c))) : text;
    }

    private void UpdateType()
    {
        // Two exact comparisons, so exactly one of the two controls is visible for either enum
        // value.
        _switch.IsVisible = Type == OutputModuleViewType.Toggle;
        _value.IsVisible = Type == OutputModuleViewType.Text;
    }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string TextDesc { get => (string)GetValue(TextDescProperty); set => SetValue(TextDescProperty, value); }
    public OutputModuleViewType Type { get => (OutputModuleViewType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
    public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
    public bool MakeReadOnly { get => (bool)GetValue(MakeReadOnlyProperty); set => SetValue(MakeReadOnlyProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public bool IsClickable { get => (bool)GetValue(IsClickableProperty); set => SetValue(IsClickableProperty, value); }
    public bool HorizontalInputClick { get => (bool)GetValue(HorizontalInputClickProperty); set => SetValue(HorizontalInputClickProperty, value); }
    public bool ReplaceWhiteSpace { get => (bool)GetValue(ReplaceWhiteSpaceProperty); set => SetValue(ReplaceWhiteSpaceProperty, value); }
}
