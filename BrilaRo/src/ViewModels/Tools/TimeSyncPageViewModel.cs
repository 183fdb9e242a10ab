/*
 * Runs the page that shows and edits a device's time-sync setup and its time zone. A normal
 * arrival hooks device updates, the timer and the shared sender's save outcomes. It then asks the
 * device for its setup and starts the timer, whose ticks remap cached data while nothing is being
 * edited. Save and the sync command both pass through SendToMqtt, which may ask for a PIN before
 * sending. Opening the time-zone list keeps all of this alive, so coming back only applies the
 * chosen zone.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Common.Constants;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Agent;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers.Interfaces;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;

namespace BrilaRo.ViewModels.Tools;

public partial class TimeSyncPageViewModel : ConfigViewModelBase
{
    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly ITimer _timer;
    /// <summary>
    /// Set while the time-zone list page is open so that leaving for it skips teardown; it is
    /// cleared only when a choice comes back.
    /// </summary>
    private bool _openSelection;

    /// <summary>
    /// The setup being edited and the time-zone table the list page offers.
    /// </summary>
    [ObservableProperty]
    private TimeSyncSetupModel _timeSyncModel = new() { Setup = new TimeSyncSetupSchema(), TimeZoneItems = TimeZoneGenericSource.Items };

    public TimeSyncPageViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService, IAppDialogService appDialogService,
        IDeviceManager deviceManager, IAsyncTxManager asyncTxManager, ITimer timer) : base(baseServices, menuViewViewModel,
        statusIconsViewModel, MenuSubItemType.MenuItem_TimeSync, menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _timer = timer;
        // Each tick calls Setup on the main thread, refreshing the view from the data cache.
        _timer.SetInterval(1000);
    }

    [RelayCommand]
    private async Task OpenItemsSelection()
    {
        _openSelection = true;
        var parameters = new NavigationParameters
        {
            {
                "ListSelection", TimeSyncModel.TimeZoneItems.Select(x => $"{x.LocationID} - {x.LocationName}").ToArray()
            }
        };
        await NavigationService.NavigateAsync("ListSelectionPage", parameters);
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        if (parameters.TryGetValue("SelectedFromList", out string selected))
        {
            // Text before the first '-' is the ID, so "12 - Name" gives "12". An ID with no match
            // sets the zone to null.
            var id = selected.Split('-')[0].Trim();
            var item = TimeSyncModel.TimeZoneItems.FirstOrDefault(x => x.LocationID.ToString() == id);
            TimeSyncModel.SelectedTimeZone = item;
            _openSelection = false;
        }
        else
        {
            // Start device subscription
            _deviceManager.SubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _timer.Tick += TimerOnTick;
            // Removing before adding keeps one handler attached however many times the page is
            // reached.
            _asyncTxManager.TimeSyncSetup.SavedOk -= OnTimeSyncSetupSavedOk;
            _asyncTxManager.TimeSyncSetup.SavedOk += OnTimeSyncSetupSavedOk;
            _asyncTxManager.TimeSyncSetup.ErrorTimeout -= OnTimeSyncSetupErrorTimeout;
            _asyncTxManager.TimeSyncSetup.ErrorTimeout += OnTimeSyncSetupErrorTimeout;
            // Loads the current device's entity only when none is selected yet.
            if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
            {
                var entity = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
                AppContextManager.SetMqttSetupCurrentDevice();
                SelectedDevice = entity;
            }

            // The device's time settings are asked for on arrival; the timer maps them once they come.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoTimeSyncSetup);
            // Setup maps whatever is cached now; the requested reply shows up on later ticks.
            Setup();
            _timer.Start();
            PageTitle = SelectedDevice?.Name ?? string.Empty;
        }
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        // While the list page is open, the timer, subscriptions and selected device stay, so the
        // page resumes as it was.
        if (!_openSelection)
        {
            base.OnNavigatedFrom(parameters);
            _timer.Stop();
            SelectedDevice = null;
            _deviceManager.UnsubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
            _timer.Tick -= TimerOnTick;
        }
    }

    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.TimeSyncSetup.SavedOk -= OnTimeSyncSetupSavedOk;
        _asyncTxManager.TimeSyncSetup.ErrorTimeout -= OnTimeSyncSetupErrorTimeout;
    }

    /// <summary>
    /// Reads the setup back from the device, resumes the scheduler paused in Save, and leaves edit
    /// mode on the main thread.
    /// </summary>
    private void OnTimeSyncSetupSavedOk(object sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoTimeSyncSetup);
        AppContextManager.BrokerScheduler.Resume();
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        });
        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Ok);
    }

    /// <summary>
    /// Unlike a successful save, edit mode stays on, so the user's values remain for another try.
    /// </summary>
    private void OnTimeSyncSetupErrorTimeout(object sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoTimeSyncSetup);
        AppContextManager.BrokerScheduler.Resume();
        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
    }

    protected override void Setup()
    {
        base.Setup();
        // While editing, the cache isn't mapped, so timer ticks don't overwrite the user's
        // changes. The active-period status is refreshed on every call.
        if (!IsEdit)
            TimeSyncModel.Map(AppContextManager.DataCache);
        AppContextManager.DataCache.RefreshActivePeriodStatus(TimeSyncModel);
    }

    [RelayCommand]
    private async Task ExecuteClickSync()
    {
        await SendToMqtt(() =>
        {
            ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Await);
            // Both tech authorisation and the transmit check must pass; an exception from the
            // check or the command is shown as an error.
            if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
            {
                try
                {
                    AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
                    AppContextManager.CmdTx.Modify_SystemTimeSync();
                }
                catch (Exception e)
                {
                    ShowResult(e.Message, ResultType.Error);
                    Console.WriteLine(e);
                }
            }
            else ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        });
    }

    protected override async Task Save()
    {
        await SendToMqtt(() =>
        {
            ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Await);
            if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
            {
                // The scheduler stays paused until SavedOk or ErrorTimeout resumes it.
                AppContextManager.BrokerScheduler.Pause();
                _asyncTxManager.TimeSyncSetup.BeginSend(TimeSyncModel.MapSchema());
            }
            else ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        });
    }

    private async Task SendToMqtt(Action command)
    {
        // CanSave is cleared before anything else, and within this method it comes back only when
        // the PIN dialog faults or returns no result. VerifyTxAllowed sits outside any catch, so
        // its exception reaches the caller.
        CanSave = false;
        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
        // Without a verification dialog the command runs at once; otherwise the entered PIN is
        // transmitted first.
        if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
        {
            command.Invoke();
        }
        else
        {
            await _appDialogService.DisplayPinCodeAsync()
                .ContinueWith(task => InvokeOnMainThread(() =>
                {
                    // Goes on only when the dialog task didn't fault and returned a result;
                    // otherwise saving is re-enabled and nothing is sent.
                    if (task is not { IsFaulted: false, Result: not null })
                    {
                        CanSave = true;
                        return;
                    }
                    try
                    {
                        var result = task.Result.Parameters.GetValue<string>("Value");
                        AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(result);
                        command.Invoke();
                    }
                    catch (Exception e)
                    {
                        ShowResult(e.Message, ResultType.Error);
                        Console.WriteLine(e);
                    }
                }));
        }
    }

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        // Each device update replaces the selected device, whose name becomes the page title on
        // arrival.
        SelectedDevice = e;
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        InvokeOnMainThread(Setup);
    }

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The dialog gets integer style and the current value of the chosen field.
            var value = new NumpadParams(type, System.Globalization.NumberStyles.Integer)
            {
                Value = TimeSyncModel.GetTimeSyncValueModel(type)
            };
            var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), value);
            if (result != null)
            {
                // The numpad returns invariant text such as "12.5", so it is parsed with that
                // culture. A null result leaves the field unchanged.
                var val = double.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                TimeSyncModel.SetTimeSyncValue(type, val);
            }
        });
    }
}
