/*
 * Backs a numeric entry dialog. OnDialogOpened loads a title, a start value, limits and a step.
 * Key presses edit the Value text, and Up and Down move it by Step inside the limits. Accept
 * clamps the value and closes with it as a "Value" parameter, while Close ends the dialog with no
 * parameters. Value is written back in invariant-culture form, so a caller should read it with
 * that culture.
 */
using System;
using System.Globalization;
using BrilaRo.Base;
using Garlelio.Common.Enums;
using Garlelio.Common.Constants;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Services;

namespace BrilaRo.ViewModels.Dialogs;

public partial class NumpadDialogViewModel : ViewModelBase, IDialogAware
{
    [ObservableProperty]
    private string _value = null!;

    [ObservableProperty]
    private decimal _minimum;

    [ObservableProperty]
    private decimal _maximum;

    [ObservableProperty]
    private decimal _step;

    [ObservableProperty]
    private NumberStyles _numberType;

    public DialogCloseEvent RequestClose { get; set; } = null!;

    [RelayCommand]
    private void Close()
    {
        // Goes through Result so both ways of closing share one path; false closes without
        // parameters.
        ResultCommand.Execute(false);
    }

    [RelayCommand]
    private void Numpad(NumpadType key)
    {
        switch (key)
        {
            case NumpadType.Zero:
            case NumpadType.One:
            case NumpadType.Two:
            case NumpadType.Three:
            case NumpadType.Four:
            case NumpadType.Five:
            case NumpadType.Six:
            case NumpadType.Seven:
            case NumpadType.Eight:
            case NumpadType.Nine:
                // The digit text is the key's numeric enum value, appended to whatever Value
                // already holds.
                var s = ((int)key).ToString();
                AppendValue(s);
                break;
            case NumpadType.Separator:
                // The current culture's separator is typed here, and SetLimit turns it back into
                // "." before parsing.
                AppendValue(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                break;
            case NumpadType.Reset:
                Value = string.Empty;
                break;
            case NumpadType.Signed:
                var sep = '-';
                // Toggles the sign: "5" becomes "-5" and "-5" becomes "5". An empty Value becomes
                // "-", which SetLimit reads as 0.
                if (!string.IsNullOrEmpty(Value) && Value.Contains(sep))
                {
                    Value = Value.TrimStart(sep);
                }
                else
                {
                    var val = $"{sep}{Value}";
                    Value = val;
                }
                break;
            case NumpadType.Accept:
                ResultCommand.Execute(true);
                break;
            case NumpadType.Down:
            case NumpadType.Up:
                var up = key is NumpadType.Up;
                // Up and Down add or subtract Step and then clamp the result. Typed digits are
                // clamped when accepted.
                Spin(up);
                break;
        }
    }

    [RelayCommand]
    private void Result(bool action)
    {
        if (action)
        {
            // A typed value past the limits is clamped to them, as Up and Down do.
            SetLimit();
            var val = !string.IsNullOrEmpty(Value) ? Value : "0";
            var p = ParamNames.AppendParam(ParamNames.Empty, "Value", val);
            RequestClose.Invoke(new DialogParameters(p));
            return;
        }

        RequestClose.Invoke();
    }

    private void AppendValue(string value)
    {
        Value += value;
    }

    private void SetLimit(decimal additional = 0)
    {
        // A failed parse leaves d at 0, so empty or malformed text counts as 0. Example: in a
        // culture with "," as separator, "12,5" becomes "12.5". Up with Step 1 gives 13.5, and
        // with Maximum 13 the stored text is "13".
        decimal.TryParse(Value?.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, "."), NumberStyles.Number, CultureInfo.InvariantCulture, out var d);
        d += additional;
        // Maximum is tested first, so it wins if Minimum is above it.
        Value = (d >= Maximum ? Maximum : d <= Minimum ? Minimum : d).ToString(CultureInfo.InvariantCulture);
    }

    private void Spin(bool up)
    {
        SetLimit(up ? Step : -Step);
    }

    public void OnDialogClosed()
    {
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        PageTitle = parameters.GetValue<string>("Title");
        var val = parameters.GetValue<decimal>("Value");
        Minimum = parameters.GetValue<decimal>("Min");
        Maximum = parameters.GetValue<decimal>("Max");
        Step = parameters.GetValue<decimal>("Step");
        NumberType = parameters.GetValue<NumberStyles>("Type");
        // Written in invariant form, so SetLimit can parse it even where the culture's separator
        // differs.
        Value = val.ToString(CultureInfo.InvariantCulture);
    }

    public bool CanCloseDialog()
    {
        return true;
    }
}
