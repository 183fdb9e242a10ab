/*
 * Runs the critical-limits configuration page. It loads the device's critical setup from
 * AppContextManager.DataCache into CriticalSetup, lets the user change values through numpad and
 * picker dialogs or reset them to preset defaults, and sends the result to the device. On arrival
 * it subscribes to device topics, device data updates and a timer whose ticks re-run Setup, and it
 * removes these when the page is left. Save checks the values against the shunt scaling, may ask
 * for a PIN, then pauses the broker scheduler and starts an asynchronous send. The SavedOk and
 * ErrorTimeout handlers both request the setup again and resume the scheduler.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using BrilaRo.Services.Interfaces;
using BrilaRo.Services;
using BrilaRo.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.ViewModels.Configuration;

public partial class CriticalControlPageViewModel : ConfigViewModelBase
{
    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly ITimer _timer;
    private readonly IPresetSetupAgent _presetSetup;

    /// <summary>
    /// Editable critical setup: Map fills it from the cache or a preset schema, and MapSchema turns
    /// it into the object that is sent.
    /// </summary>
    [ObservableProperty]
    private CriticalControlModel _criticalSetup = new();
    
    /// <summary>
    /// Set only by ToggleShuntA, from the command parameter.
    /// </summary>
    [ObservableProperty]
    private bool _isCRate;

    /// <summary>
    /// The limit the critical page last laid out (CriticalControlPage.InitLayout writes it per row).
    /// </summary>
    [ObservableProperty]
    private decimal _e0;

    public CriticalControlPageViewModel(BaseServices baseServices
        , MenuViewViewModel menuViewViewModel
        , StatusIconsViewModel statusIconsViewModel
        , IMenuNavigationService menuNavigationService
        , IAppDialogService appDialogService
        , IDeviceManager deviceManager
        , IAsyncTxManager asyncTxManager
        , IPresetSetupAgent presetSetupAgent
        , ITimer timer)
        : base(baseServices
            , menuViewViewModel
            , statusIconsViewModel
            , MenuSubItemType.CriticalControl
            , menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _presetSetup = presetSetupAgent;
        _timer = timer;
        
        // Every tick calls Setup, which refreshes CriticalSetup from the cache at this interval.
        _timer.SetInterval(1000);
    }
    
    /// <summary>
    /// The toolkit generates ToggleShuntACommand from this method, and the view's parameter is
    /// passed in as isCRate.
    /// </summary>
    [RelayCommand]
    private void ToggleShuntA(bool isCRate)
    {
        IsCRate = isCRate;
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        
        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        _timer.Tick += TimerOnTick;

        // Removing each handler before adding it keeps repeated visits from stacking handlers,
        // because these stay attached after navigating away until Destroy.
        _asyncTxManager.CriticalSetup.SavedOk -= OnCriticalSetupSavedOk;
        _asyncTxManager.CriticalSetup.SavedOk += OnCriticalSetupSavedOk;
        _asyncTxManager.CriticalSetup.ErrorTimeout -= OnCriticalSetupErrorTimeout;
        _asyncTxManager.CriticalSetup.ErrorTimeout += OnCriticalSetupErrorTimeout;
        
        // OnNavigatedFrom clears SelectedDevice, so every visit fetches the device again; when a
        // device is already selected, Setup is left to the timer ticks.
        if(SelectedDevice == null && AppContextManager.CurrentDevice != null)
        {
            var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
                
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = device;

            Setup();
        }
        
        _timer.Start();
        // With no device the title is empty.
        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        
        // The timer stops before SelectedDevice is cleared, so a tick cannot re-run Setup while
        // the page is being left.
        _timer.Stop();
        
        SelectedDevice = null;

        // This undoes only the topic, data and tick subscriptions; the save outcome handlers stay
        // attached so a send still in progress can report.
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _timer.Tick -= TimerOnTick;
    }

    protected override void Destroy()
    {
        // The senders are shared, so a page that is gone no longer answers their outcomes.
        _asyncTxManager.CriticalSetup.SavedOk -= OnCriticalSetupSavedOk;
        _asyncTxManager.CriticalSetup.ErrorTimeout -= OnCriticalSetupErrorTimeout;
    }

    protected override void Setup()
    {
        base.Setup();
        
        if (SelectedDevice != null)
        {
            // Map is given IsEdit, so how it treats values the user is editing depends on the edit
            // state.
            CriticalSetup.Map(AppContextManager.DataCache, IsEdit);
        }
    }
    
    protected override void Edit()
    {
        // A receive time of DateTime.MinValue stops editing with the not-collected error.
        if (CriticalSetup.SetupRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
            return;
        }
        
        base.Edit();
    }

    protected override void Default()
    {
        var dataCache = AppContextManager.DataCache;
        // Defaults come from the cached cell group and shunt setup and replace the model's values;
        // nothing is sent until Save.
        var schema = _presetSetup
            .ControlCritical(dataCache.CellGroupSetup, dataCache.ShuntSetup);
        CriticalSetup.Map(schema);
        
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Warning, false);
    }

    protected override async Task Save()
    {
        // Saving is disabled at once so the command cannot run twice; a cancelled or failed PIN
        // dialog turns it back on.
        CanSave = false;
        
        if (!Validate())
        {
            return;
        }
        
        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
        // When no verification dialog is required, the setup is sent without asking for a PIN.
        if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
        {
            SaveSetup();
            return;
        }
        
        // The continuation can run off the UI thread, so its work is passed to InvokeOnMainThread.
        await _appDialogService.DisplayPinCodeAsync()
            .ContinueWith(task =>
            {
                InvokeOnMainThread(() =>
                {
                    // Result is read only when the task did not fault, and a null result counts as
                    // a cancelled PIN entry.
                    if (task is { IsFaulted: false, Result: not null }) 
                    {
                        try
                        {
                            var result = task.Result.Parameters.GetValue<string>("Value");

                            // The PIN is sent before SaveSetup, which then checks
                            // VerifiedTechAuth.
                            AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(result);

                            SaveSetup();
                        }
                        catch (Exception e)
                        {
                            // Errors from reading or sending the PIN are shown on the page, and
                            // CanSave stays off.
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

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            var numpadParams = new NumpadParams(type)
            {
                Value = CriticalSetup.GetSetupModel(type)
            };
            
            var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), numpadParams);

            if (result != null)
            {
                // Parsing with the invariant culture reads "1.5" as 1.5 even where the device
                // locale uses a comma as decimal separator.
                var value = decimal.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                
                CriticalSetup.SetValue(type, value);
            }
        }, true, true);
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The picker lists the enum's values, and the chosen string is stored through
            // SetValue.
            var values = type.GetValues();

            var result = await _appDialogService.DisplayPickerDialogAsync(type.GetDescription(), values);

            if (result != null)
            {
                var value = result.Parameters.GetValue<string>("Value");
                    
                CriticalSetup.SetValue(type, value);
            }

        }, true, true);
    }

    private bool Validate()
    {
        try
        {
            var dataCache = AppContextManager.DataCache;
            // The upper bounds are the largest 16-bit raw value divided by its scale: a
            // Scale16_amp of 100 gives 65535 / 100 = 655.35 A. A zero scale throws
            // DivideByZeroException, which the catch reports as a failed check.
            var ampsHi = new decimal(0xFFFF) / dataCache.ShuntSetup.Scale16_amp;
            var voltsHi = new decimal(0xFFFF) / dataCache.ShuntSetup.Scale16_volt;

            // The three voltage values are checked only against voltsHi, and the two current peaks
            // only against ampsHi; the first check that fails stops the rest.
            if (CriticalSetup.ShuntVoltLo > voltsHi)
            {
                throw new Exception("Low Shunt Voltage beyond limits");
            }
            if (CriticalSetup.ShuntVoltHi > voltsHi)
            {
                throw new Exception("High Shunt Voltage beyond limits");
            }
            if (CriticalSetup.ShuntVoltLoIdle > voltsHi)
            {
                throw new Exception("Idle Shunt Voltage beyond limits");
            }
            if (CriticalSetup.ShuntPeakCharge > ampsHi)
            {
                throw new Exception("Charge Max Current beyond limits");
            }
            if (CriticalSetup.ShuntPeakDischg > ampsHi)
            {
                throw new Exception("Discharge Max Current beyond limits");
            }
            if (!AppContextManager.DataAgent.PresetSetup.HasAmbientSensor())
            {
                // Only a flag that is true fails the check, so ambient monitoring must be off when
                // there is no ambient sensor.
                if (CriticalSetup.MonitorAmbientHi == true || CriticalSetup.MonitorAmbientLo == true)
                {
                    throw new Exception("Ambient temperature sensor not available");
                }
            }

            // Without a configured shunt, none of the four shunt monitors may be switched on.
            if (dataCache.ShuntSetup.ShuntTypeID == ShuntTypes.None)
            {
                if (CriticalSetup.MonitorShuntVoltHi == true || 
                    CriticalSetup.MonitorShuntVoltLo == true ||
                    CriticalSetup.MonitorShuntPeakCharge == true ||
                    CriticalSetup.MonitorShuntPeakDischg == true)
                {
                    throw new Exception("Shunt sensor has not been configured");
                }
            }

            return true;
        }
        catch (Exception e)
        {
            // Each failed check is thrown and caught here, so the user sees its message and Save
            // stops.
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            return false;
        }
    }

    private void SaveSetup()
    {
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Warning);

        // The sending message is shown first, and the not-in-setup-mode error replaces it when
        // tech authorisation is not verified.
        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            var sendingObj = CriticalSetup.MapSchema();
            
            // The broker scheduler is paused during the send and resumed only by the SavedOk or
            // ErrorTimeout handler.
            AppContextManager.BrokerScheduler.Pause();
            
            _asyncTxManager.CriticalSetup.BeginSend(sendingObj);
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        }
    }

    private void OnDeviceDataUpdated(object sender, Garlelio.Entities.DeviceEntity e)
    {
        SelectedDevice = e;
    }

    private void OnCriticalSetupSavedOk(object sender, EventArgs e)
    {
        // The critical setup is requested again so the cache and page show what the device now
        // holds.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoCriticalSetup);
        AppContextManager.BrokerScheduler.Resume();

        // Leaving both edit modes lets later Setup calls refresh the model from the cache.
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        }, true, true);
        
        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Ok);
    }

    private void OnCriticalSetupErrorTimeout(object sender, EventArgs e)
    {
        // The setup is requested again even on timeout, so the page falls back to the device's
        // current values.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoCriticalSetup);
        AppContextManager.BrokerScheduler.Resume();
        
        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        // Setup changes bound state, so each tick runs it through InvokeOnMainThread.
        InvokeOnMainThread(Setup, true, true);
    }
}
