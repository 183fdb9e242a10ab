using System;
using System.Threading.Tasks;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Common.Enums;
using Garlelio.Data.Models;

namespace BrilaRo.ViewModels;

/// <summary>
/// The edit-and-save flow shared by the device setup pages. Edit unlocks the fields, the numpad
/// and picker commands hand the chosen field to the page, Save sends the page's setup once the
/// link allows writing, Undo drops the edits and reloads the page from the data cache, Default
/// fills the preset values. Results are shown through StatusMessage and StatusResult.
/// </summary>
public abstract partial class ConfigViewModelBase : DeviceViewModelBase
{
    [ObservableProperty] private bool _isEdit;
    [ObservableProperty] private bool _isAdvanceEdit;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    private bool _canSave;

    [ObservableProperty] private string _statusMessage;
    [ObservableProperty] private ResultType _statusResult;

    protected ConfigViewModelBase(BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        MenuSubItemType menuItemType,
        IMenuNavigationService menuNavigationService)
        : base(baseServices, menuViewViewModel, statusIconsViewModel, menuItemType, menuNavigationService)
    {
    }

    #region Commands

    [RelayCommand]
    protected virtual void Edit()
    {
        IsEdit = true;
    }

    [RelayCommand]
    protected virtual Task AdvancedEdit()
    {
        Edit();
        IsAdvanceEdit = IsEdit;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Blocked while CanSave is false, which each page's Save sets before sending.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSave))]
    private async Task SaveAsync()
    {
        if (AllowModification())
        {
            await Save();
        }
    }

    [RelayCommand]
    private void Undo()
    {
        IsEdit = false;
        IsAdvanceEdit = false;
        Setup();
    }

    [RelayCommand]
    protected virtual void Default()
    {
    }

    [RelayCommand]
    protected virtual void ShowNumpad(NumPadListType type)
    {
    }

    [RelayCommand]
    protected virtual void OpenPicker(PickerListType type)
    {
    }

    #endregion

    #region Virtuals

    protected virtual Task Save() => Task.CompletedTask;

    /// <summary>
    /// Called on arrival and on each timer tick by the pages, before they map the data cache
    /// into their model.
    /// </summary>
    protected virtual void Setup()
    {
        UpdateDeviceConnection();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// True when the current link may send to the device; otherwise the reason is shown.
    /// </summary>
    protected bool AllowModification()
    {
        try
        {
            AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
            return true;
        }
        catch (Exception ex)
        {
            ShowResult(ex.Message, ResultType.Error);
            return false;
        }
    }

    /// <summary>
    /// Shows a result on the page. Unless canSave is false, saving is allowed again afterwards.
    /// </summary>
    protected void ShowResult(string message, ResultType resultType = ResultType.Success, bool canSave = true)
    {
        // The result card reacts to a change of type, so the same type shown twice still shows.
        StatusResult = ResultType.NotSet;
        StatusMessage = message;
        StatusResult = resultType;

        if (canSave)
        {
            CanSave = true;
        }
    }

    partial void OnIsEditChanged(bool value)
    {
        // Entering edit mode (by Edit or set by a page) allows saving.
        if (value)
        {
            CanSave = true;
        }
    }

    #endregion
}
