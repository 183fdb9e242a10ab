/*
 * Lets the user view and change the shunt hardware setup of the selected device and sends the
 * changes to it. While the page is shown, a one-second timer re-runs Setup on the main thread,
 * which copies the shared data cache into ShuntSetup and ShuntStatus. DeviceDataUpdated only
 * replaces SelectedDevice. Save checks authorisation and may ask for a PIN; then SendNewConfig
 * pauses the broker scheduler and starts an asynchronous send. The result comes back through the
 * SavedOk or ErrorTimeout event of the shared ShuntSetup sender, where both handlers request fresh
 * info and resume the scheduler, and only SavedOk leaves edit mode.
 */
using System.Diagnostics.CodeAnalysis;
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Timers;
using Garlelio.Common;
using Garlelio.Data;

namespace BrilaRo.ViewModels.Configuration;

public partial class ShuntHardwarePageViewModel : ConfigViewModelBase
{
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly IWatchMonToolkitSettings _toolkitSetting;
    /// <summary>
    /// Drives the periodic refresh: the constructor sets it to 1000 ms, OnNavigatedTo starts it and
    /// OnNavigatedFrom stops it.
    /// </summary>
    private readonly ITimer _timer;
    private readonly IAppDialogService _appDialogService;
    private readonly IPresetSetupAgent _presetSetup;

    [ObservableProperty] 
    private ShuntStatusModel _shuntStatus = new ShuntStatusModel();

    [ObservableProperty] 
    private ShuntSetupModel _shuntSetup = new ShuntSetupModel();

    [ObservableProperty] [SuppressMessage("ReSharper", "NotAccessedField.Local")]
    private bool _showAll;

    #region Constructor

    //Constructor for ViewMode
    public ShuntHardwarePageViewModel(
        BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IDeviceManager deviceManager,
        IAsyncTxManager asyncTxManager,
        IWatchMonToolkitSettings toolkitSetting,
        ITimer timer,
        IPresetSetupAgent presetSetupAgent,
        IAppDialogService appDialogService,
        IMenuNavigationService menuNavigationService)
        : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ConfigHardwareShunt, menuNavigationService)
    {
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _toolkitSetting = toolkitSetting;
        _presetSetup = presetSetupAgent;
        _timer = timer;
        _appDialogService = appDialogService;

        _timer.SetInterval(1000);
    }

    #endregion

    #region Override

    protected override async Task Save()
    {
        // Save itself sets this back to true only when the PIN dialog faults or returns nothing.
        CanSave = false;

        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

        // When no verification dialog is needed, the config is sent at once without a PIN.
        if (AppContextManager.DataAgent.Authorisation.ShowVerificationDialog() == false)
        {
            SendNewConfig();
            return;
        }

        await _appDialogService.DisplayPinCodeAsync()
                               .ContinueWith(task =>
                               {
                                   // ContinueWith runs on a pool thread, so the work that changes
                                   // bound properties and shows messages is moved to the main
                                   // thread.
                                   InvokeOnMainThread(() =>
                                   {
                                       if ((task != null) && (task.IsFaulted == false) && (task.Result != null))
                                       {
                                           try
                                           {
                                               // The PIN from the dialog's "Value" parameter is
                                               // transmitted before SendNewConfig runs. An
                                               // exception from either step is shown as an error
                                               // message.
                                               var pincode = task.Result.Parameters.GetValue<string>("Value");
                                               AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(pincode);

                                               SendNewConfig();
                                           }
                                           catch (Exception e)
                                           {
                                               ShowResult(e.Message, ResultType.Error);
                                               Console.WriteLine(e);
                                           }
                                       }
                                       else
                                           CanSave = true;
                                   });
                               });
    }

    protected override void Edit()
    {
        // Editing is refused until a setup has been received, as there are no device values to
        // start from.
        if (ShuntStatus.SetupRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
            return;
        }

        base.Edit();
    }

    protected override void Default()
    {
        // Builds a BMV712 preset from the nominal capacity times 1000, so 200 becomes 200000. It
        // is mapped with both flags false, the values Setup passes for IsEdit and IsAdvanceEdit
        // when the user is not editing.
        var presetSetup = _presetSetup.HardwareShunt(ShuntTypes.BMV712, ShuntSetup.NomCapacity_mAh * 1000);
        ShuntSetup.Map(presetSetup, false, false);
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Success, false);
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // Each subscription made here is undone in OnNavigatedFrom, the save handlers in Destroy.
        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;

        _timer.Tick += TimerOnTick;
        _timer.Start();

        // Removing each handler before adding it keeps a single copy attached when the page is
        // shown again before Destroy.
        _asyncTxManager.ShuntSetup.SavedOk -= OnShuntSetupSavedOk;
        _asyncTxManager.ShuntSetup.SavedOk += OnShuntSetupSavedOk;

        _asyncTxManager.ShuntSetup.ErrorTimeout -= OnShuntSetupErrorTimeout;
        _asyncTxManager.ShuntSetup.ErrorTimeout += OnShuntSetupErrorTimeout;

        // A device is loaded only when none is selected, as after OnNavigatedFrom cleared it.
        // Setup then runs at once instead of waiting for the first tick.
        if ((SelectedDevice == null) && (AppContextManager.CurrentDevice != null))
        {
            var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = device;
            Setup();
        }

        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);

        _timer.Stop();
        // While no device is selected, Setup maps nothing, and the next OnNavigatedTo loads the
        // device again.
        SelectedDevice = null;

        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _timer.Tick -= TimerOnTick;
    }

    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.ShuntSetup.SavedOk -= OnShuntSetupSavedOk;
        _asyncTxManager.ShuntSetup.ErrorTimeout -= OnShuntSetupErrorTimeout;
    }

    private void OnShuntSetupSavedOk(object sender, EventArgs e)
    {
        // Asks the device for its shunt metrics, shunt setup and charge setup so that the cache,
        // and through the timer the page, is refreshed.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoShuntMetrics);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoShuntSetup);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoChargeSetup);

        //Resume Broker Query
        AppContextManager.BrokerScheduler.Resume();

        // Edit mode ends only here. The timeout handler leaves both flags as they are.
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        });

        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Info);
    }

    private void OnShuntSetupErrorTimeout(object sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoShuntMetrics);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoShuntSetup);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoChargeSetup);

        //Resume Broker Query
        AppContextManager.BrokerScheduler.Resume();

        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        // Setup changes bound models, so each tick runs it on the main thread.
        InvokeOnMainThread(Setup);
    }

    protected override void Setup()
    {
        base.Setup();

        if (SelectedDevice != null)
        {
            var dataCache = AppContextManager.DataCache;
            // IsEdit and IsAdvanceEdit are passed because this mapping also runs every second
            // while the user is editing.
            ShuntSetup.Map(dataCache.ShuntSetup, IsEdit, IsAdvanceEdit);
            ShuntStatus.Map(dataCache);
            ShuntSetup.SetWifiUpdateVisibility(_toolkitSetting.SystemFeatueEnabled);
        }
    }

    #endregion

    #region Event

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        // Only the device is replaced here. The models are refreshed from the cache on the next
        // tick.
        SelectedDevice = e;
    }

    #endregion

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            var numpadParams = new NumpadParams(type, System.Globalization.NumberStyles.Integer)
            {
                Value = ShuntSetup.GetSetupModel(type)
            };

            var param = await _appDialogService.DisplayNumpadAsync(EnumHelper.GetDescription(type), numpadParams);
            if (param != null)
            {
                // A null dialog result leaves the value unchanged. Otherwise the returned string
                // is parsed as a decimal with the invariant culture.
                var val = decimal.Parse(param.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                ShuntSetup.SetValue(type, val);
            }
        });
    }
    
    [RelayCommand]
    private void ShowMetrics()
    {
        InvokeOnMainThread(async () =>
        {
            var parameters = new ShuntMetricsParams();
            parameters.IsEdit = IsEdit;
            await _appDialogService.DisplayShuntMetricsAsync(parameters);
        });
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The choices come from the picker type's values, and the chosen one is stored as a
            // string.
            var source = type.GetValues();
            var param = await _appDialogService.DisplayPickerDialogAsync(
                EnumHelper.GetDescription(type), source);
            if (param != null)
            {
                var val = param.Parameters.GetValue<string>("Value");
                ShuntSetup.SetValue(type, val);
            }
        });
    }

    private void SendNewConfig()
    {
        // This message shows first. If the authorisation check fails, the not-in-setup-mode error
        // replaces it.
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Success);

        //Check Authorization
        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            ShuntSetupSchema status = ShuntSetup.MapSchema();

            //Pause Broker Query
            AppContextManager.BrokerScheduler.Pause();

            // The scheduler is paused only when a send starts, which matches the Resume in both
            // outcome handlers.
            _asyncTxManager.ShuntSetup.BeginSend(status);
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        }
    }
}
