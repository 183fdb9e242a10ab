/*
 * Keeps Value and Text in step in both directions. ShowValue formats Value into Text, and
 * OnTextChanged parses typed Text back into Value. The two flags stop each direction from
 * triggering the other and rewriting what the user is typing.
 */
using System.Globalization;

namespace BrilaRo.Controls;

/// <summary>
/// An Entry for a number: Value (two-way) is shown with MinimumDecimalPlaces..MaximumDecimalPlaces
/// decimals, and typed text that is a number within MaximumDecimalPlaces goes back into Value; other
/// text is refused. ShowClearButton shows the clear button while typing. ReturnCommand (with its
/// parameter) runs on return, as on any Entry.
/// </summary>
public class NumericEntry : Entry
{
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(decimal), typeof(NumericEntry), 0m, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((NumericEntry)b).ShowValue());

    public static readonly BindableProperty MaximumDecimalPlacesProperty =
        BindableProperty.Create(nameof(MaximumDecimalPlaces), typeof(int), typeof(NumericEntry), 2, propertyChanged: (b, o, n) => ((NumericEntry)b).ShowValue());

    public static readonly BindableProperty MinimumDecimalPlacesProperty =
        BindableProperty.Create(nameof(MinimumDecimalPlaces), typeof(int), typeof(NumericEntry), 0, propertyChanged: (b, o, n) => ((NumericEntry)b).ShowValue());

    public static readonly BindableProperty ShowClearButtonProperty =
        BindableProperty.Create(nameof(ShowClearButton), typeof(bool), typeof(NumericEntry), false,
            propertyChanged: (b, o, n) => ((NumericEntry)b).ClearButtonVisibility = (bool)n ? ClearButtonVisibility.WhileEditing : ClearButtonVisibility.Never);

    /// <summary>
    /// Set while this class writes Text itself, so OnTextChanged ignores those writes.
    /// </summary>
    private bool _showing;
    /// <summary>
    /// Set while a typed number is pushed into Value, so ShowValue leaves the user's text as typed.
    /// </summary>
    private bool _typing;

    public NumericEntry()
    {
        Keyboard = Keyboard.Numeric;
        TextChanged += OnTextChanged;
        ShowValue();
    }

    public decimal Value { get => (decimal)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public int MaximumDecimalPlaces { get => (int)GetValue(MaximumDecimalPlacesProperty); set => SetValue(MaximumDecimalPlacesProperty, value); }
    public int MinimumDecimalPlaces { get => (int)GetValue(MinimumDecimalPlacesProperty); set => SetValue(MinimumDecimalPlacesProperty, value); }
    public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }

    private void ShowValue()
    {
        if (_typing)
            return;
        // Taking the larger value keeps the format valid when MinimumDecimalPlaces exceeds
        // MaximumDecimalPlaces.
        var max = Math.Max(MaximumDecimalPlaces, MinimumDecimalPlaces);
        // Example: with Minimum 1 and Maximum 3 the format is "0.0##". A Value of 2.5 shows "2.5",
        // and 2.34567 rounds to 2.346. With both at 0 the format is "0".
        var format = "0" + (max > 0 ? "." + new string('0', MinimumDecimalPlaces) + new string('#', max - MinimumDecimalPlaces) : string.Empty);
        _showing = true;
        Text = Math.Round(Value, max).ToString(format, CultureInfo.CurrentCulture);
        _showing = false;
    }

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (_showing)
            return;
        var text = e.NewTextValue ?? string.Empty;
        // An empty field or a lone minus is left as typed and Value keeps its last number, so the
        // user can clear the field or start a negative number.
        if (text.Length == 0 || text == "-")
            return;
        var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        // Digits after the separator. For "12.345" with ".", the index is 2 and the length 6, so 6
        // - 2 - 1 = 3, which Maximum 2 refuses.
        var decimals = text.Contains(separator) ? text.Length - text.IndexOf(separator, StringComparison.Ordinal) - separator.Length : 0;
        // NumberStyles.Number also accepts a sign, spaces and group separators. Unparsable text,
        // or too many decimals, is rolled back to the previous text.
        if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number) || decimals > MaximumDecimalPlaces)
        {
            _showing = true;
            Text = e.OldTextValue;
            _showing = false;
            return;
        }
        // Value's change callback calls ShowValue, which returns early while _typing is set.
        _typing = true;
        Value = number;
        _typing = false;
    }
}
