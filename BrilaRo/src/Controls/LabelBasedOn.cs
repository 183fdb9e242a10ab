/*
 * Shows two labels in a row. Show rebuilds both texts whenever BasedOn or OriginalValue changes.
 * Enum values are shown through the toolkit's EnumUtils.GetDescription, other values through
 * ToString. A tap anywhere on the view runs TapCommand.
 */
using System.Windows.Input;

namespace BrilaRo.Controls;

/// <summary>
/// What a SoC limit is based on: the current choice (BasedOn) and, when it differs, the value the
/// device has (OriginalValue) beside it. A tap runs TapCommand with TapCommandParameter (the option
/// list); IsSetting tells whether the value is being set (edit mode).
/// </summary>
public class LabelBasedOn : ContentView
{
    public static readonly BindableProperty BasedOnProperty =
        BindableProperty.Create(nameof(BasedOn), typeof(object), typeof(LabelBasedOn), null, propertyChanged: (b, o, n) => ((LabelBasedOn)b).Show());

    public static readonly BindableProperty OriginalValueProperty =
        BindableProperty.Create(nameof(OriginalValue), typeof(object), typeof(LabelBasedOn), null, propertyChanged: (b, o, n) => ((LabelBasedOn)b).Show());

    public static readonly BindableProperty IsSettingProperty =
        BindableProperty.Create(nameof(IsSetting), typeof(bool), typeof(LabelBasedOn), false);

    public static readonly BindableProperty TapCommandProperty =
        BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(LabelBasedOn));

    public static readonly BindableProperty TapCommandParameterProperty =
        BindableProperty.Create(nameof(TapCommandParameter), typeof(object), typeof(LabelBasedOn));

    /// <summary>
    /// Written only by Show. It holds the current choice in bold.
    /// </summary>
    private readonly Label _value = new() { TextColor = Colors.White, FontAttributes = FontAttributes.Bold };
    /// <summary>
    /// Written only by Show. It holds the device's value in parentheses, or empty when there is
    /// nothing different to show.
    /// </summary>
    private readonly Label _original = new() { TextColor = Colors.Gray };

    public LabelBasedOn()
    {
        Content = new HorizontalStackLayout { Spacing = 6, Children = { _value, _original } };
        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            // Skipped when no command is bound or CanExecute refuses the parameter.
            if (TapCommand != null && TapCommand.CanExecute(TapCommandParameter))
                TapCommand.Execute(TapCommandParameter);
        };
        GestureRecognizers.Add(tap);
    }

    public object BasedOn { get => GetValue(BasedOnProperty); set => SetValue(BasedOnProperty, value); }
    public object OriginalValue { get => GetValue(OriginalValueProperty); set => SetValue(OriginalValueProperty, value); }
    public bool IsSetting { get => (bool)GetValue(IsSettingProperty); set => SetValue(IsSettingProperty, value); }
    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
    public object TapCommandParameter { get => GetValue(TapCommandParameterProperty); set => SetValue(TapCommandParameterProperty, value); }

    private void Show()
    {
        // A null BasedOn gives null text, which shows an empty label.
        _value.Text = BasedOn is Enum e ? Garlelio.Core.ToolkitBase.Extensions.EnumUtils.GetDescription(e) : BasedOn?.ToString();
        var original = OriginalValue is Enum o ? Garlelio.Core.ToolkitBase.Extensions.EnumUtils.GetDescription(o) : OriginalValue?.ToString();
        // Compared as displayed text. BasedOn "80" with OriginalValue "80" leaves this label
        // empty, while OriginalValue "90" shows "(90)". A null original is also empty.
        _original.Text = original != null && original != _value.Text ? "(" + original + ")" : string.Empty;
    }
}
