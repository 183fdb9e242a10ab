/*
 * Wraps a read-only numeric Entry that only displays EntryText. A tap recognizer on the outer view
 * is the only way to change the value: it asks the bound command to open the number pad.
 */
using System.Windows.Input;

namespace BrilaRo.Controls;

/// <summary>
/// A limit value (EntryText, at most EntryMaxDigits digits) that is set through the number pad: a tap,
/// while enabled, runs ShowNumPadCommand with ShowNumPadCommandParameter.
/// </summary>
public class NumPadEntry : ContentView
{
    public static readonly BindableProperty EntryTextProperty =
        BindableProperty.Create(nameof(EntryText), typeof(string), typeof(NumPadEntry), string.Empty, BindingMode.TwoWay);

    public static readonly BindableProperty EntryMaxDigitsProperty =
        BindableProperty.Create(nameof(EntryMaxDigits), typeof(int), typeof(NumPadEntry), int.MaxValue);

    public static readonly BindableProperty ShowNumPadCommandProperty =
        BindableProperty.Create(nameof(ShowNumPadCommand), typeof(ICommand), typeof(NumPadEntry));

    public static readonly BindableProperty ShowNumPadCommandParameterProperty =
        BindableProperty.Create(nameof(ShowNumPadCommandParameter), typeof(object), typeof(NumPadEntry));

    public NumPadEntry()
    {
        // Read-only, so the keyboard cannot change the text. New values arrive only through
        // EntryText.
        var entry = new Entry { IsReadOnly = true, Keyboard = Keyboard.Numeric, TextColor = Colors.White };
        entry.SetBinding(Entry.TextProperty, new Binding(nameof(EntryText), source: this));
        // MaxLength counts characters, so a dot or minus sign uses up one of EntryMaxDigits. The
        // int.MaxValue default leaves the length unlimited in practice.
        entry.SetBinding(Entry.MaxLengthProperty, new Binding(nameof(EntryMaxDigits), source: this));
        Content = entry;

        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            // Uses this view's own IsEnabled, so disabling the NumPadEntry keeps the pad closed.
            // It is also skipped with no command or when CanExecute refuses.
            if (IsEnabled && ShowNumPadCommand != null && ShowNumPadCommand.CanExecute(ShowNumPadCommandParameter))
                ShowNumPadCommand.Execute(ShowNumPadCommandParameter);
        };
        GestureRecognizers.Add(tap);
    }

    public string EntryText { get => (string)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
    public int EntryMaxDigits { get => (int)GetValue(EntryMaxDigitsProperty); set => SetValue(EntryMaxDigitsProperty, value); }
    public ICommand ShowNumPadCommand { get => (ICommand)GetValue(ShowNumPadCommandProperty); set => SetValue(ShowNumPadCommandProperty, value); }
    public object ShowNumPadCommandParameter { get => GetValue(ShowNumPadCommandParameterProperty); set => SetValue(ShowNumPadCommandParameterProperty, value); }
}
