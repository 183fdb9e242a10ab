/*
 * Runs a numeric keypad dialog that builds a text value one key at a time, then closes with that
 * value or with nothing. Done returns the text under the "Value" parameter, with "0" in place of
 * an empty entry, while Cancel and Close return no parameters.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Common.Constants;
using Garlelio.Common.Enums;
using Garlelio.Localization;
using BrilaRo.Base;
using Prism.Services;

namespace BrilaRo.ViewModels.Dialogs;

public partial class PinCodeDialogViewModel : ViewModelBase, IDialogAware
{
    [ObservableProperty] private string _value;
    [ObservableProperty] private bool _showPassword;
    public DialogCloseEvent RequestClose { get; set; }

    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        PageTitle = AppResources.Title_PinCode;
    }

    [RelayCommand]
    private void Close() => ResultCommand.Execute(false);

    [RelayCommand]
    private void Show() => ShowPassword = !ShowPassword;

    [RelayCommand]
    private void Result(bool action)
    {
        if (action)
        {
            // An empty or null entry is sent as "0", so a caller that receives parameters always
            // gets a value.
            var value = !string.IsNullOrEmpty(Value) ? Value : "0";
            var param = ParamNames.AppendParam(ParamNames.Empty, "Value", value);
            RequestClose.Invoke(new DialogParameters(param));
        }
        else
        {
            RequestClose.Invoke();
        }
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
                // Writes the member's underlying integer as text, so the digit appended is each
                // digit key's enum value.
                var num = ((int)key).ToString();
                AppendValue(num);
                break;
            case NumpadType.Decimal:
                // Uses the current culture's separator, for example a comma under cultures that
                // write decimals that way; nothing limits how many separators are entered.
                AppendValue(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                break;
            case NumpadType.Clear:
                Value = string.Empty;
                break;
            case NumpadType.Cancel:
                ResultCommand.Execute(false);
                break;
            case NumpadType.Done:
                ResultCommand.Execute(true);
                break;
        }
    }

    private void AppendValue(string value)
    {
        Value += value;
    }
}
