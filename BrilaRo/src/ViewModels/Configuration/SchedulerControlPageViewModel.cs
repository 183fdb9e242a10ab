/*
 * Drives a page for viewing and editing a device's control schedule. On navigation it subscribes
 * to device updates and a timer whose ticks re-run Setup on the main thread, which reloads the
 * model from the data cache unless an edit is in progress. In edit mode, tiles can be toggled one
 * at a time, by hour across all days, or by whole day. Save may first ask for a PIN; SendMessage
 * then pauses the broker scheduler and starts an asynchronous send. The sender's SavedOk or
 * ErrorTimeout handler requests fresh scheduler info, resumes the scheduler and shows the outcome.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Services;
using Garlelio.Managers.Interfaces;

namespace BrilaRo.ViewModels.Configuration;

public partial class SchedulerControlPageViewModel : ConfigViewModelBase
{
    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly ITimer _timer;
    private readonly IPresetSetupAgent _presetSetup;

    /// <summary>
    /// Bound schedule state; Setup, Default, the picker and the click commands all change this one
    /// instance instead of replacing it.
    /// </summary>
    [ObservableProperty] private ControlSchedulerSetupModel _schedulerModel =
        new ControlSchedulerSetupModel();

    public SchedulerControlPageViewModel(BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IAppDialogService appDialogService,
        IDeviceManager deviceManager,
        IAsyncTxManager asyncTxManager,
        IPresetSetupAgent presetSetupAgent,
        ITimer timer)
        : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ControlSchedule,
            menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _presetSetup = presetSetupAgent;
        _timer = timer;

        // The interval is set once here; navigation only starts and stops the timer.
        _timer.SetInterval(1000);
    }

    protected override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;

        _timer.Tick += TimerOnTick;

        // These handlers stay attached when the page is left and are only removed in Destroy, so
        // removing before adding keeps one subscription across repeated visits.
        _asyncTxManager.ControlSchedulerSetup.SavedOk -= OnSchedulerSetupSavedOk;
        _asyncTxManager.ControlSchedulerSetup.SavedOk += OnSchedulerSetupSavedOk;

        _asyncTxManager.ControlSchedulerSetup.ErrorTimeout -= OnSchedulerSetupErrorTimeout;
        _asyncTxManager.ControlSchedulerSetup.ErrorTimeout += OnSchedulerSetupErrorTimeout;

        // OnNavigatedFrom clears SelectedDevice, so each visit fetches the device again. If there
        // is no current device, Setup is not called here, but the timer still starts and its ticks
        // call Setup.
        if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
        {
            DeviceEntity device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = device;
            Setup();
        }

        _timer.Start();
        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(Prism.Navigation.INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);

        _timer.Stop();
        // Clearing the device makes the next OnNavigatedTo load it again.
        SelectedDevice = null;
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;

        _timer.Tick -= TimerOnTick;
    }

    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.ControlSchedulerSetup.SavedOk -= OnSchedulerSetupSavedOk;
        _asyncTxManager.ControlSchedulerSetup.ErrorTimeout -= OnSchedulerSetupErrorTimeout;
    }

    private void OnSchedulerSetupSavedOk(object? sender, EventArgs e)
    {
        // Both outcomes request fresh scheduler info and resume the broker scheduler paused in
        // SendMessage, so the cache is refreshed whether or not the save succeeded.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSchedulerSetup);
        AppContextManager.BrokerScheduler.Resume();
        // Leaving edit mode lets the next timer tick map the cache over the model again, replacing
        // the values that were just edited.
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        });
        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success, true);
    }

    private void OnSchedulerSetupErrorTimeout(object? sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSchedulerSetup);
        AppContextManager.BrokerScheduler.Resume();
        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error, true);
    }

    protected override void Edit()
    {
        // A SetupRxTime of DateTime.MinValue means no scheduler setup has been received yet, so
        // there is nothing to edit.
        if (SchedulerModel.SetupRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error, true);
            return;
        }

        base.Edit();
    }

    protected override void Default()
    {
        ControlSchedulerSetupSchema control = _presetSetup.ControlScheduler();
        // The option is reset to Disabled and the preset values are then mapped onto the model.
        // This changes only the local model; nothing is sent until Save.
        SchedulerModel.SelectedSchedulerOption = SchedulerOptionTypes.Disabled;
        SchedulerModel.Map(control);
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Warning);
    }

    protected override void Setup()
    {
        base.Setup();

        IDataCache dataCache = AppContextManager.DataCache;
        // While editing, the cache is not mapped, so the periodic refresh keeps the user's
        // changes. The active-period status is refreshed in both cases.
        if (!IsEdit) SchedulerModel.Map(dataCache);
        SchedulerModel.RefreshActivePeriodStatus(dataCache);
    }

    protected override async Task Save()
    {
        // Save is disabled at once to block a second send. Only the branch where the PIN dialog
        // faults or returns no result turns it back on.
        CanSave = false;

        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
        if (AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
        {
            // The ContinueWith body may run off the UI thread, so the work is passed back to the
            // main thread.
            await _appDialogService.DisplayPinCodeAsync()
                .ContinueWith(task =>
                {
                    InvokeOnMainThread(() =>
                    {
                        // If the dialog faults or returns a null result, the send is dropped and
                        // Save is enabled again.
                        if (task is not null && !task.IsFaulted && task.Result != null)
                        {
                            try
                            {
                                string pin = task.Result.Parameters.GetValue<string>("Value");
                                AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(pin);
                                SendMessage();
                            }
                            catch (Exception ex)
                            {
                                // Failures while reading the PIN, transmitting it or sending are
                                // reported to the user instead of being thrown.
                                ShowResult(ex.Message, ResultType.Error, true);
                                Console.WriteLine(ex);
                            }
                        }
                        else
                        {
                            CanSave = true;
                        }
                    });
                });
        }
        else
        {
            SendMessage();
        }
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            string[] list = type.GetValues();
            string title = type.GetDescription();
            IDialogResult result =
                await _appDialogService.DisplayPickerDialogAsync(title, list);
            // A null result means no choice was made, and the model is left unchanged.
            if (result is not null)
            {
                string value = result.Parameters.GetValue<string>("Value");
                SchedulerModel.SetSchedulerValue(type, value, AppContextManager.DataCache);
            }
        });
    }

    private void OnDeviceDataUpdated(object? sender, DeviceEntity e)
    {
        SelectedDevice = e;
    }

    private void TimerOnTick(object? sender, EventArgs e)
    {
        // Setup updates bound properties, so it runs on the main thread.
        InvokeOnMainThread(Setup);
    }

    [RelayCommand]
    private void ClickTile(ControlSchedulerTileModel tile)
    {
        if (IsEdit) tile.UseCustomBackColor = !tile.UseCustomBackColor;
    }

    [RelayCommand]
    private void ClickHour(HourTile hour)
    {
        if (IsEdit)
        {
            // The hour's new state is copied to every day. For example, enabling the tile with
            // HourIndex 8 sets UseCustomBackColor to true on each HourIndex 8 tile in all seven
            // day sets.
            hour.IsEnabled = !hour.IsEnabled;
            HourPerDay(DayOfWeek.Monday, hour);
            HourPerDay(DayOfWeek.Tuesday, hour);
            HourPerDay(DayOfWeek.Wednesday, hour);
            HourPerDay(DayOfWeek.Thursday, hour);
            HourPerDay(DayOfWeek.Friday, hour);
            HourPerDay(DayOfWeek.Saturday, hour);
            HourPerDay(DayOfWeek.Sunday, hour);
        }
    }

    private void HourPerDay(DayOfWeek day, HourTile hour)
    {
        // Every tile in the day set that shares the clicked HourIndex is updated, not just the
        // first match.
        var x = SchedulerModel
            .GetSetModel(day)
            .ControlSchedulerTiles
            .Where(x => x.HourIndex == hour.HourIndex);

        foreach (ControlSchedulerTileModel t in x) t.UseCustomBackColor = hour.IsEnabled;
    }

    [RelayCommand]
    private void ClickDay(DayOfWeek day)
    {
        if (IsEdit)
        {
            ControlSchedulerTileSetModel? set = SchedulerModel.GetSetModel(day);
            // Toggling a day sets all of that day's tiles to the day's new state, which overrides
            // any hour or tile toggles made earlier.
            set.IsEnabled = !set.IsEnabled;

            foreach (ControlSchedulerTileModel t in set.ControlSchedulerTiles) t.UseCustomBackColor = set.IsEnabled;
        }
    }

    private void SendMessage()
    {
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Warning, true);

        // Without verified tech authorisation the schedule is not sent and the broker scheduler is
        // not paused.
        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            // The scheduler is paused before BeginSend and is resumed only in the SavedOk or
            // ErrorTimeout handler.
            AppContextManager.BrokerScheduler.Pause();
            _asyncTxManager.ControlSchedulerSetup.BeginSend(SchedulerModel.MapSchema());
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error, true);
        }
    }
}
