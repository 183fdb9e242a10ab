/*
 * Lets the user view and change the state-of-charge limit control setup of the selected device and
 * sends it to the device. Setup copies the data cache into SocLimit but copies the setup part only
 * while the user is not editing, so the one-second timer refresh keeps the rest current without
 * overwriting edits in progress. Save checks authorisation and may ask for a PIN; then
 * SendNewConfig pauses the broker scheduler and begins an asynchronous send. The result arrives
 * through the SavedOk or ErrorTimeout event of the shared ControlSoCLimitSetup sender. Both
 * handlers request fresh setup and system status and resume the scheduler, and only SavedOk ends
 * edit mode.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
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
using BrilaRo.Services;
using Garlelio.Data;

namespace BrilaRo.ViewModels.Configuration;

public partial class StateOfChargeControlPageViewModel : ConfigViewModelBase
{
    #region Properties

    [ObservableProperty] 
    private ControlSocLimitSetupModel _socLimit = new ControlSocLimitSetupModel();

    /// <summary>
    /// Set only by the ToggleShuntA command, from its argument.
    /// </summary>
    [ObservableProperty] 
    private bool _isCRate;

    #endregion

    #region Constructor

    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    /// <summary>
    /// Set to 1000 ms in the constructor. It runs from the end of OnNavigatedTo until
    /// OnNavigatedFrom.
    /// </summary>
    private readonly ITimer _timer;
    private readonly IPresetSetupAgent _presetSetup;

    //Constructor for ViewMode
    public StateOfChargeControlPageViewModel(
        BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IAppDialogService appDialogService,
        IDeviceManager deviceManager,
        IAsyncTxManager asyncTxManager,
        IPresetSetupAgent presetSetupAgent,
        ITimer timer)
        : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ConfigControlSoCLimit, menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _presetSetup = presetSetupAgent;
        _timer = timer;

        _timer.SetInterval(1000);
    }

    #endregion

    #region RelayCommand

    [RelayCommand]
    private void ToggleShuntA(bool isCRate)
    {
        IsCRate = isCRate;
    }

    #endregion

    #region Override

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;

        // The tick handler is attached here, but the timer starts only after the first Setup, so
        // the page is filled once before the periodic refresh begins.
        _timer.Tick += TimerOnTick;

        // Each handler is removed before it is added, so returning to the page does not attach it
        // twice.
        _asyncTxManager.ControlSoCLimitSetup.SavedOk -= OnSoCLimitSetupSavedOk;
        _asyncTxManager.ControlSoCLimitSetup.SavedOk += OnSoCLimitSetupSavedOk;

        _asyncTxManager.ControlSoCLimitSetup.ErrorTimeout -= OnSoCLimitSetupErrorTimeout;
        _asyncTxManager.ControlSoCLimitSetup.ErrorTimeout += OnSoCLimitSetupErrorTimeout;

        if ((SelectedDevice == null) && (AppContextManager.CurrentDevice != null))
        {
            var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = device;
        }

        // Setup runs whether or not a device was loaded, since it does not check SelectedDevice.
        Setup();

        _timer.Start();

        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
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
        _asyncTxManager.ControlSoCLimitSetup.SavedOk -= OnSoCLimitSetupSavedOk;
        _asyncTxManager.ControlSoCLimitSetup.ErrorTimeout -= OnSoCLimitSetupErrorTimeout;
    }

    private void OnSoCLimitSetupSavedOk(object sender, EventArgs e)
    {
        // Requests the SoC limit setup and the system status so the cache is refreshed from the
        // device.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSoCLimitSetup);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSystemStatus);
        //Resume Broker Query
        AppContextManager.BrokerScheduler.Resume();

        // Once edit mode ends, the next Setup copies the cached setup back into SocLimit.
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        });

        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Info);
    }

    private void OnSoCLimitSetupErrorTimeout(object sender, EventArgs e)
    {
        // A timeout refreshes and resumes as a success does but keeps the edit flags, so Setup
        // still leaves the edited setup values alone.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSoCLimitSetup);
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSystemStatus);
        //Resume Broker Query
        AppContextManager.BrokerScheduler.Resume();

        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
    }

    protected override void Edit()
    {
        // A CollectRxTime of DateTime.MinValue means no setup has been collected, so there is
        // nothing to edit.
        if (SocLimit.Setup.CollectRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
            return;
        }
        
        base.Edit();
        // SocLimit gets the edit flag at once instead of on the next tick.
        SocLimit.IsEdit = true;
    }

    protected override void Default()
    {
        // While not editing, the next tick's Setup maps the cached setup over these preset values
        // again.
        var presetSetup = _presetSetup.ControlSocLimit();
        SocLimit.Map(presetSetup);
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Success, false);
    }

    protected override void Setup()
    {
        base.Setup();

        var dataCache = AppContextManager.DataCache;

        // While the user is editing, the cached setup is not copied in, so their changes survive
        // the one-second refresh.
        if (IsEdit == false)
            SocLimit.Map(dataCache.ControlSocLimitSetup);

        // This overload maps from the whole cache on each call, whether or not the user is
        // editing.
        SocLimit.Map(dataCache);
        // Keeps SocLimit's own flag in line with the page, including after SavedOk clears IsEdit.
        SocLimit.IsEdit = IsEdit;
    }

    protected override async Task Save()
    {
        // Save sets this back to true only when the PIN dialog faults or returns nothing.
        CanSave = false;

        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

        // Without a verification dialog, the config is sent directly.
        if (AppContextManager.DataAgent.Authorisation.ShowVerificationDialog() == false)
        {
            SendNewConfig();
            return;
        }

        await _appDialogService.DisplayPinCodeAsync()
                               .ContinueWith(task =>
                               {
                                   // The continuation runs on a pool thread, so it is moved to the
                                   // main thread before it touches bound state or shows messages.
                                   InvokeOnMainThread(() =>
                                   {
                                       if ((task != null) && (task.IsFaulted == false) && (task.Result != null))
                                       {
                                           try
                                           {
                                               // The PIN from the dialog's "Value" parameter is
                                               // transmitted before SendNewConfig. An exception
                                               // from either step is shown to the user and written
                                               // to the console.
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

    #endregion

    #region Event

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        SelectedDevice = e;
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        // Each tick runs Setup on the main thread because Setup updates bound models.
        InvokeOnMainThread(Setup);
    }

    #endregion

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The numpad opens on the current value for this type, using integer number style.
            var numpadParams = new NumpadParams(type, System.Globalization.NumberStyles.Integer)
            {
                Value = SocLimit.GetSoCLImitValueModel(type)
            };
            var param = await _appDialogService.DisplayNumpadAsync(EnumHelper.GetDescription(type), numpadParams);
            if (param != null)
            {
                // Parsed as a decimal with the invariant culture. A null result leaves the value
                // as it was.
                var val = decimal.Parse(param.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                SocLimit.SetSoCLImitValue(type, val);
            }
        });
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The picker lists the type's values and hands back the chosen one as a string.
            var source = type.GetValues();
            var param = await _appDialogService.DisplayPickerDialogAsync(EnumHelper.GetDescription(type), source);
            if (param != null)
            {
                var val = param.Parameters.GetValue<string>("Value");
                SocLimit.SetSoCLImitValue(type, val);
            }
        });
    }

    private void SendNewConfig()
    {
        // This message shows first, and the not-in-setup-mode error replaces it if the check below
        // fails.
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Success);

        //Check Authorization
        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            //Pause Broker Query
            AppContextManager.BrokerScheduler.Pause();

            // The scheduler is paused only when a send is started, which pairs with the Resume in
            // both outcome handlers.
            _asyncTxManager.ControlSoCLimitSetup.BeginSend(SocLimit.MapSchema());
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        }
    }
}
