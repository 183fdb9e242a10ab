/*
 * View model for the integration hardware configuration page: it loads the current device's comms
 * channel setup from the data cache into IntegrationSetup, refreshes it every second while the
 * page is shown, and sends an edited setup through the shared async transmit manager. Navigating
 * to the page subscribes device topics, device data updates, timer ticks and the two send outcome
 * events. Navigating away stops the timer and drops the first three, while the outcome handlers
 * stay attached until Destroy. Saving runs Validate, then an optional PIN dialog, then jdi, which
 * pauses the broker scheduler before sending; both outcome handlers request fresh setup info and
 * resume the scheduler.
 */
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Common;
using Prism.Navigation;
using System.Globalization;

namespace BrilaRo.ViewModels.Configuration;
public partial class IntegrationHardwarePageViewModel : ConfigViewModelBase
{
    /// <summary>
    /// The toolkit generates a public IntegrationSetup property from this field; Setup, Default and
    /// the numpad and picker dialogs write into this model, and jdi and the timeout handler map it
    /// back to a CommsChSetupSchema.
    /// </summary>
    [ObservableProperty]
    private IntegrationSetupModel _integrationSetup = new();

    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    /// <summary>
    /// Started at the end of OnNavigatedTo and stopped in OnNavigatedFrom; each tick re-runs Setup
    /// on the main thread through TimerOnTick.
    /// </summary>
    private readonly ITimer _timer;
    private readonly IPresetSetupAgent _presetSetup;

    public IntegrationHardwarePageViewModel(
        BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IAppDialogService appDialogService,
        IDeviceManager deviceManager,
        IAsyncTxManager asyncTxManager,
        IPresetSetupAgent presetSetupAgent,
        ITimer timer) :
        base(baseServices, menuViewViewModel, statusIconsViewModel,
            MenuSubItemType.Integration, menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _presetSetup = presetSetupAgent;
        _timer = timer;
        _timer.SetInterval(1000); //1 second
    }

    /// <summary>
    /// Runs as async void, so the code after the device lookup continues after the navigation call
    /// has already returned.
    /// </summary>
    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        // Paired with UnsubscribeDeviceTopics and the handler removal in OnNavigatedFrom.
        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        _timer.Tick += TimerOnTick;
        // Removing before adding keeps a single subscription across repeated visits, because
        // OnNavigatedFrom leaves these handlers attached; a second attachment would show each
        // result twice.
        _asyncTxManager.IntegrationSetup.SavedOk -= OnIntegrationSetupSavedOk;
        _asyncTxManager.IntegrationSetup.SavedOk += OnIntegrationSetupSavedOk;

        _asyncTxManager.IntegrationSetup.ErrorTimeout -= OnIntegrationSetupErrorTimeout;
        _asyncTxManager.IntegrationSetup.ErrorTimeout += OnIntegrationSetupErrorTimeout;

        //When no device is selected, load the current device
        if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
        {
            // Only reached when no device is selected, which OnNavigatedFrom guarantees by
            // clearing SelectedDevice, so each fresh visit reloads the current device before the
            // first Setup.
            var device = await _deviceManager.GetDeviceAsync(
                AppContextManager.CurrentDevice.DeviceId);
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = device;

            Setup();
        }

        // Started after the optional await, so the first tick cannot run Setup before the device
        // has been loaded.
        _timer.Start();
        //Change the Page title
        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        _timer.Stop();
        SelectedDevice = null;
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _timer.Tick -= TimerOnTick;
    }

    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.IntegrationSetup.SavedOk -= OnIntegrationSetupSavedOk;
        _asyncTxManager.IntegrationSetup.ErrorTimeout -= OnIntegrationSetupErrorTimeout;
    }

    /// <summary>
    /// Fired by the shared sender after jdi's BeginSend succeeds; it requests InfoCommsChSetup to
    /// refresh the cached setup and resumes the scheduler that jdi paused.
    /// </summary>
    private void OnIntegrationSetupSavedOk(object? sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoCommsChSetup);
        AppContextManager.BrokerScheduler.Resume();
        // The event may arrive off the UI thread, so the edit flags are cleared on the main
        // thread.
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        });

        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Ok, true);
    }

    /// <summary>
    /// Follows the same refresh and resume steps as the success path, then builds a warning that
    /// names the unsaved fields when it can.
    /// </summary>
    private void OnIntegrationSetupErrorTimeout(object? sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoCommsChSetup);
        AppContextManager.BrokerScheduler.Resume();
        string message = AppResources.Lbl_MessageConfigErrorTimeout;
        // The comparison only runs when the cached setup's CollectRxTime is not DateTime.MinValue;
        // otherwise the generic timeout text is kept.
        if (AppContextManager.DataCache.CommsChSetup.CollectRxTime != DateTime.MinValue)
        {
            //Determine if any setup was changed
            CommsChSetupSchema newCh = IntegrationSetup.MapSchema();
            var dif = AppContextManager.DataCache.CommsChSetup.WhatIsDifferent(newCh);
            // Short difference text is named in the message; for example, a dif of "CanbusMode"
            // (10 characters) gives "The following CanbusMode have not been saved.", while text of
            // 100 characters or more falls back to the generic text.
            if (dif.Length < 100)
            {
                message = $"The following {dif} have not been saved.";
            }
        }

        ShowResult(message, ResultType.Warning, true);
    }

    protected override void Setup()
    {
        base.Setup();
        if (SelectedDevice != null)
        {
            // Setup runs on every timer tick, so this mapping from the cache repeats each second
            // while a device is selected, with IsEdit passed along.
            IntegrationSetup.Map(AppContextManager.DataCache, IsEdit);
        }
    }

    protected override void Edit()
    {
        // Editing is refused while the model's SetupRxTime is still DateTime.MinValue, showing the
        // not-collected warning instead.
        if (IntegrationSetup.SetupRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Warning, true);
        }
        else
        {
            base.Edit();
        }
    }

    protected override void Default()
    {
        // On a BatSat supervisor only four canbus modes are kept; any other mode, for example one
        // outside that list, is replaced with CanOpen before the preset is chosen.
        if (AppContextManager.ConnectionStats.SupervisorFwModel == SupervisorModels.BatSat)
        {
            //Fall back to CanOpen when the canbus mode is not supported
            switch (IntegrationSetup.CanbusMode)
            {
                case CanbusModes.Tgb:
                case CanbusModes.CanOpen:
                case CanbusModes.VectorH103:
                case CanbusModes.VectorHv160:
                    break;
                default:
                    IntegrationSetup.CanbusMode = CanbusModes.CanOpen;
                    break;
            }
        }

        // The preset channel setup depends on the (possibly corrected) canbus mode and on whether
        // the system setup shows MQTT, and it overwrites the model's values.
        CommsChSetupSchema ch = _presetSetup.HardwareCommsCh(
            IntegrationSetup.CanbusMode,
            AppContextManager.DataCache.SystemSetup.ShowMqtt);
        IntegrationSetup.Map(ch);
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Information, false);
    }

    protected override async Task Save()
    {
        // Disabled while a save is in progress; in the shown code only the dismissed-PIN branch
        // below sets it back to true.
        CanSave = false;
        if (Validate())
        {
            //Check if the tx is allowed or content errors
            AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

            //Validate authorisation to Modify setups
            if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
            {
                // No verification dialog is needed, so sending starts directly.
                jdi();
            }
            else
            {
                // The continuation may run off the UI thread, so its work is marshalled to the
                // main thread.
                await _appDialogService.DisplayPinCodeAsync().ContinueWith((task) =>
                {
                    InvokeOnMainThread(() =>
                    {
                        // A faulted task or a null result means the PIN dialog gave no value, so
                        // nothing is sent and saving is re-enabled.
                        if (task != null && !task.IsFaulted && task.Result != null)
                        {
                            try
                            {
                                // An exception while reading the PIN or transmitting the modify
                                // authorisation is shown as a warning, and jdi is skipped.
                                string pinCode = task.Result.Parameters.GetValue<string>("Value");
                                AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(pinCode);
                                jdi();
                            }
                            catch (Exception ex)
                            {
                                ShowResult(ex.Message, ResultType.Warning, true);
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
        }
    }

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            NumpadParams numParams = new(type, NumberStyles.Integer)
            {
                Value = IntegrationSetup.GetSetupModel(type)
            };
            // The numpad opens with the model's current value for this field, read through
            // GetSetupModel.
            var resultData = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), numParams);
            // A null result leaves the model unchanged.
            if (resultData != null)
            {
                // The numpad returns text under "Value", which is parsed with the invariant culture.
                decimal value = decimal.Parse(resultData.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                IntegrationSetup.SetValue(type, value);
            }
        });
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The picker choices come from the picker type itself, and the chosen string is stored
            // unchanged through SetValue.
            string[] values = type.GetValues();
            var resultData = await _appDialogService.DisplayPickerDialogAsync(type.GetDescription(), values);
            if (resultData != null)
            {
                string value = resultData.Parameters.GetValue<string>("Value");
                IntegrationSetup.SetValue(type, value);
            }
        });
    }

    private bool Validate()
    {
        try
        {
            // Only a change to Verbose or Limited is checked, and only when it differs from the
            // cached mode and factory authorisation is absent. For example, cached Limited with
            // new Verbose and no factory authorisation throws "Not authorised for WebAccess to be
            // Verbose".
            if (IntegrationSetup.MqttBroadcastMode == MqttBroadcastModes.Verbose ||
                IntegrationSetup.MqttBroadcastMode == MqttBroadcastModes.Limited)
            {
                if (AppContextManager.DataCache.CommsChSetup.MqttBroadcastMode != IntegrationSetup.MqttBroadcastMode &&
                    !AppContextManager.DataAgent.Authorisation.IsFactoryAuth)
                {
                    if (IntegrationSetup.MqttBroadcastMode == MqttBroadcastModes.Verbose)
                    {
                        throw new Exception("Not authorised for WebAccess to be Verbose");
                    }
                    else if (IntegrationSetup.MqttBroadcastMode == MqttBroadcastModes.Limited)
                    {
                        throw new Exception("Not authorised for WebAccess to be Limited");
                    }
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            // The thrown message is only a carrier: it is logged, shown as a warning, and turned
            // into a false result so that Save sends nothing.
            Console.WriteLine(ex);
            ShowResult(ex.Message, ResultType.Warning, true);
            return false;
        }
    }

    private void OnDeviceDataUpdated(object? sender, DeviceEntity e)
    {
        // Each device data update replaces the selected device with the entity from the event.
        SelectedDevice = e;
    }

    private void TimerOnTick(object? sender, EventArgs e)
    {
        InvokeOnMainThread(Setup);
    }

    private void jdi()
    {
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Information, true);
        // Without verified tech authorisation nothing is sent and the scheduler is left running.
        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            CommsChSetupSchema integrationSetup = IntegrationSetup.MapSchema();
            //Pause Broker Scheduler to avoid multiple messages being sync
            AppContextManager.BrokerScheduler.Pause();
            _asyncTxManager.IntegrationSetup.BeginSend(integrationSetup);
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Warning, true);
        }
    }
}
