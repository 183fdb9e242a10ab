/*
 * Binds three labels to Text, Value and Unit through source: this, so they update as those
 * properties change. A tap recognizer on the whole view runs TapCommand.
 */
using System.Windows.Input;

namespace BrilaRo.Controls;

/// <summary>
/// A setting shown as "Text  Value Unit"; a tap runs TapCommand with TapCommandParameter (the number
/// pad for that value). IsSetting tells whether the value is being set (edit mode).
/// </summary>
public class LabelTextWithUnit : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(LabelTextWithUnit), string.Empty);

    /// <summary>
    /// Has no default value, so the value label stays empty until something is bound.
    /// </summary>
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(object), typeof(LabelTextWithUnit));

    public static readonly BindableProperty UnitProperty =
        BindableProperty.Create(nameof(Unit), typeof(string), typeof(LabelTextWithUnit), string.Empty);

    public static readonly BindableProperty IsSettingProperty =
        BindableProperty.Create(nameof(IsSetting), typeof(bool), typeof(LabelTextWithUnit), false);

    public static readonly BindableProperty TapCommandProperty =
        BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(LabelTextWithUnit));

    public static readonly BindableProperty TapCommandParameterProperty =
        BindableProperty.Create(nameof(TapCommandParameter), typeof(object), typeof(LabelTextWithUnit));

    public LabelTextWithUnit()
    {
        var text = new Label { TextColor = Colors.White, VerticalOptions = LayoutOptions.Center };
        text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        var value = new Label { TextColor = Colors.White, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
        value.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this));
        var unit = new Label { TextColor = Colors.LightGray, VerticalOptions = LayoutOptions.Center };
        unit.SetBinding(Label.TextProperty, new Binding(nameof(Unit), source: this));

        // The star column gives Text the spare width, so the value and the unit sit together at
        // the right.
        var row = new Grid { ColumnSpacing = 4, ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) } };
        row.Add(text, 0);
        row.Add(value, 1);
        row.Add(unit, 2);
        Content = row;

        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            // Skipped when no command is bound or CanExecute refuses the parameter.
            if (TapCommand != null && TapCommand.CanExecute(TapCommandParameter))
                TapCommand.Execute(TapCommandParameter);
        };
        // On the view itself, so a tap on any of the three labels or the gaps between them runs
        // the command.
        GestureRecognizers.Add(tap);
    }

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public string Unit { get => (string)GetValue(UnitProperty); set => SetValue(UnitProperty, value); }
    public bool IsSetting { get => (bool)GetValue(IsSettingProperty); set => SetValue(IsSettingProperty, value); }
    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
    public object TapCommandParameter { get => GetValue(TapCommandParameterProperty); set => SetValue(TapCommandParameterProperty, value); }
}
