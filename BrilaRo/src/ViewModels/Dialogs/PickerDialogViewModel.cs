/*
 * Backs a picker dialog that lists the strings passed as "PickerSelection" under a title. Select
 * closes it with the chosen string as "Value", and Close returns no parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BrilaRo.Base;
using Garlelio.Common.Constants;
using Garlelio.Common.Enums;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Common;
using Prism.Events;
using Prism.Services;

namespace BrilaRo.ViewModels.Dialogs;

public partial class PickerDialogViewModel : ViewModelBase, IDialogAware
{
    [ObservableProperty]
    private List<string> _pickerSelection = null!;

    public DialogCloseEvent RequestClose { get; set; } = null!;

    public bool CanCloseDialog()
    {
        return true;
    }

    [RelayCommand]
    private void Close()
    {
        RequestClose.Invoke();
    }

    [RelayCommand]
    private void Select(string selected)
    {
        // A null choice is sent as an empty string, so the caller always gets a "Value" entry.
        var p = ParamNames.AppendParam(ParamNames.Empty, "Value", selected ?? string.Empty);
        RequestClose.Invoke(new DialogParameters(p));
    }

    public void OnDialogClosed()
    {
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        PageTitle = parameters.GetValue<string>("Title");
        // Every value stored under the key is collected into a list for the view to show.
        PickerSelection = parameters.GetValues<string>("PickerSelection").ToList();
    }
}
