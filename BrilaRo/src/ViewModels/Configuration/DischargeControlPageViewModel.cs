/*
 * Runs the discharge-control configuration page along the same path as the critical page.
 * ControlDischarge is filled from AppContextManager.DataCache, changed through numpad and picker
 * dialogs or preset defaults, and sent through the asynchronous discharge setup sender. A timer
 * re-runs Setup, which refreshes the model only while the page is not in edit mode, so values the
 * user is changing are not overwritten. Save skips value checks, may ask for a PIN, pauses the
 * broker scheduler and starts the send; both outcome handlers request the discharge setup and
 * status again and resume the scheduler.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BrilaRo.Services;
using Prism.Navigation;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.ViewModels.Configuration;

public partial class DischargeControlPageViewModel : ConfigViewModelBase
{
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly ITimer _timer;
    private readonly IAppDialogService _appDialogService;
    private readonly IPresetSetupAgent _presetSetup;

    /// <summary>
    /// Setup and Status are created up front, so Edit and Setup can read them before any data has
    /// been mapped.
    /// </summary>
    [ObservableProperty]
    private ControlDischargeModel _controlDischarge = new() { Setup = new(), Status = new() };

    public DischargeControlPageViewModel(BaseServices baseServices
        , MenuViewViewModel menuViewViewModel
        , StatusIconsViewModel statusIconsViewModel
        , IDeviceManager deviceManager
        , IAsyncTxManager asyncTxManager
        , IPresetSetupAgent presetSetupAgent
        , ITimer timer
        , IAppDialogService appDialogService
        , IMenuNavigationService menuNavigationService)
        : base(baseServices
            , menuViewViewModel
            , statusIconsViewModel
            , MenuSubItemType.DischargeControl
            , menuNavigationService)
    {
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _presetSetup = presetSetupAgent;
        _timer = timer;
        _appDialogService = appDialogService;

        // Ticks at this interval call Setup while the page is shown.
        _timer.SetInterval(1000);
    }

    protected override async Task Save()
    {
        // Disabled at once to stop a second save; only a cancelled or failed PIN dialog turns it
        // back on.
        CanSave = false;
        
        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
        if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
        {
            SaveSetup();
            return;
        }
        
        // The continuation can run off the UI thread, so its work goes through InvokeOnMainThread.
        await _appDialogService.DisplayPinCodeAsync()
            .ContinueWith(task =>
            {
                InvokeOnMainThread(() =>
                {
                    // Result is read only when the task did not fault; a null result re-enables
                    // saving.
                    if (task is { IsFaulted: false, Result: not null }) 
                    {
                        try
                        {
                            var result = task.Result.Parameters.GetValue<string>("Value");

                            AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(result);

                            SaveSetup();
                        }
                        catch (Exception e)
                        {
                            ShowResult(e.Message, ResultType.Error);
                            
                            Console.WriteLine(e);
                        }
                    }
                    else
                    {
                        CanSave = true;
                    }
                }, true, true);
            });
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        _deviceManager.SubscribeDeviceTopics();
        _timer.Tick += TimerOnTick;
        // The timer starts before the device is fetched, so ticks can run Setup while
        // SelectedDevice is still null; Setup here maps from the cache without checking the
        // device.
        _timer.Start();

        // Remove-then-add keeps one handler each across visits, because these are removed only in
        // Destroy.
        _asyncTxManager.ControlDischargeSetup.SavedOk -= OnDischargeSetupSavedOk;
        _asyncTxManager.ControlDischargeSetup.SavedOk += OnDischargeSetupSavedOk;

        _asyncTxManager.ControlDischargeSetup.ErrorTimeout -= OnDischargeSetupErrorTimeout;
        _asyncTxManager.ControlDischargeSetup.ErrorTimeout += OnDischargeSetupErrorTimeout;
        
        if(SelectedDevice == null && AppContextManager.CurrentDevice != null)
        {
            var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
            
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = device;
        }

        // Unlike the critical page, Setup runs on every visit, not only after fetching a device.
        Setup();
        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        // The timer stops before SelectedDevice is cleared, so no tick refreshes the page as it is
        // left.
        _timer.Stop();

        SelectedDevice = null;

        _deviceManager.UnsubscribeDeviceTopics();
        _timer.Tick -= TimerOnTick;
    }

    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.ControlDischargeSetup.SavedOk -= OnDischargeSetupSavedOk;
        _asyncTxManager.ControlDischargeSetup.ErrorTimeout -= OnDischargeSetupErrorTimeout;
    }

    private void OnDischargeSetupSavedOk(object sender, EventArgs e)
    {
        // Both setup and status are requested again so the page shows what the device holds after
        // the save.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoDischargeSetup);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoDischargeStatus);
        AppContextManager.BrokerScheduler.Resume();
        
        InvokeOnMainThread(() =>
        {
            // Leaving edit mode lets the next Setup refresh ControlDischarge from the cache.
            IsEdit = false;
            IsAdvanceEdit = false;
        }, true, true);
        
        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Ok);
    }

    private void OnDischargeSetupErrorTimeout(object sender, EventArgs e)
    {
        // The timeout path requests the same data, so the page falls back to the device's current
        // values.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoDischargeSetup);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoDischargeStatus);
        AppContextManager.BrokerScheduler.Resume();
        
        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
    }

    protected override void Edit()
    {
        // A collect time of DateTime.MinValue blocks editing with the not-collected error.
        if (ControlDischarge.Setup.CollectRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
            return;
        }
        
        base.Edit();
        // The model's own IsEdit is set after the base call, and Setup clears it once the page is
        // out of edit mode.
        ControlDischarge.IsEdit = true;
    }

    protected override void Default()
    {
        var dataCache = AppContextManager.DataCache;
        // Defaults are built from the cached cell group, shunt and charge setup and the CAN bus
        // mode, and replace only the setup part.
        var schema = _presetSetup
            .ControlDischarge(dataCache.CellGroupSetup, dataCache.ShuntSetup, dataCache.ControlChargeSetup, dataCache.CommsChSetup.CanbusMode);
        ControlDischarge.MapSetup(schema);
        
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Warning, false);
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        InvokeOnMainThread(Setup, true, true);
    }

    protected override void Setup()
    {
        base.Setup();
        // While editing, the cache is not mapped, so timer ticks keep the user's values.
        if (!IsEdit)
        {
            ControlDischarge.Map(AppContextManager.DataCache);
            ControlDischarge.IsEdit = false;
        }
    }

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            var numpadParams = new NumpadParams(type)
            {
                Value = ControlDischarge.GetControlDischargeValueModel(type)
            };
                
            var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), numpadParams);

            if (result != null)
            {
                // The invariant culture keeps a "." decimal separator whatever the device locale
                // is.
                var value = decimal.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                        
                // A null result leaves the current value unchanged.
                ControlDischarge.SetControlDischargeValue(type, value);
            }
        }, true, true);
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            var values = type.GetValues();

            var result = await _appDialogService.DisplayPickerDialogAsync(type.GetDescription(), values);

            if (result != null)
            {
                var value = result.Parameters.GetValue<string>("Value");
                        
                // The picker's string value is stored through the same setter as numpad values.
                ControlDischarge.SetControlDischargeValue(type, value);
            }

        }, true, true);
    }

    private void SaveSetup()
    {
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Warning);

        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            var sendingObj = ControlDischarge.MapSetupSchema();
            
            // Paused here and resumed only by OnDischargeSetupSavedOk or
            // OnDischargeSetupErrorTimeout.
            AppContextManager.BrokerScheduler.Pause();
            
            _asyncTxManager.ControlDischargeSetup.BeginSend(sendingObj);
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        }
    }
}
