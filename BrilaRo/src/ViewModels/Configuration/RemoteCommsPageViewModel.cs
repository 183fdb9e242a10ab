/*
 * Runs the remote communications configuration page for the current device and keeps its bound
 * RemoteCommsSetup model in step with the cached device data. On navigation to the page it
 * subscribes to device updates, starts a timer set to an interval of 1000, and lets each tick
 * re-map the data cache into the model. Edit, Default, the numpad and the picker change the model.
 * Save validates the limits for the chosen remote template, may first ask for a PIN, then pauses
 * the broker scheduler and hands a schema to the shared async sender. That sender's SavedOk or
 * ErrorTimeout event requests fresh remote setup info, resumes the scheduler and reports the
 * outcome.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.ViewModels.Configuration;

public partial class RemoteCommsPageViewModel : ConfigViewModelBase
{
    /// <summary>
    /// Shows the PIN code, numpad and picker dialogs that Save, ShowNumpad and OpenPicker await.
    /// </summary>
    private readonly IAppDialogService _appDialogService;
    /// <summary>
    /// Supplies the device entity by id and raises DeviceDataUpdated while device topics are
    /// subscribed.
    /// </summary>
    private readonly IDeviceManager _deviceManager;
    /// <summary>
    /// Holds the RemoteCommsSetup sender. Its SavedOk and ErrorTimeout events are the only place
    /// the broker scheduler is resumed after Save2 pauses it.
    /// </summary>
    private readonly IAsyncTxManager _asyncTxManager;
    /// <summary>
    /// Builds the default remote setup that Default copies into the form.
    /// </summary>
    private readonly IPresetSetupAgent _presetSetup;
    /// <summary>
    /// Drives the periodic refresh of the form. It is started in OnNavigatedTo and stopped in
    /// OnNavigatedFrom.
    /// </summary>
    private readonly ITimer _timer;

    /// <summary>
    /// Model the page binds to. Map, SetValue and Edit change this one instance in place, and
    /// MapSchema turns it into what Save2 sends.
    /// </summary>
    [ObservableProperty] private RemoteCommsSetupModel _remoteCommsSetup = new();

    public RemoteCommsPageViewModel(BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IAppDialogService appDialogService,
        IDeviceManager deviceManager,
        IAsyncTxManager asyncTxManager,
        IPresetSetupAgent presetSetupAgent,
        ITimer timer)
        : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.RemoteComms,
            menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _presetSetup = presetSetupAgent;
        _timer = timer;
        // Only the interval is set here. Tick handlers are attached and the timer is started when
        // the page is navigated to.
        _timer.SetInterval(1000);
    }

    /// <summary>
    /// The override returns void, so the await on the device lookup lets this method finish later
    /// than navigation. The first Setup and the page title can therefore arrive after the page is
    /// shown.
    /// </summary>
    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        // Subscribing to device topics is paired with UnsubscribeDeviceTopics in OnNavigatedFrom,
        // and DeviceDataUpdated is detached there too.
        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        // Ticks re-run Setup, so the form keeps pulling from the data cache while the page is
        // visible.
        _timer.Tick += TimerOnTick;

        // The save outcome handlers are detached in Destroy and not in OnNavigatedFrom. Removing
        // before adding keeps a single subscription each time the page is entered again, so one
        // outcome does not show two messages.
        _asyncTxManager.RemoteCommsSetup.SavedOk -= OnRemoteCommsSetupSavedOk;
        _asyncTxManager.RemoteCommsSetup.SavedOk += OnRemoteCommsSetupSavedOk;

        // Same remove-then-add pattern as SavedOk, for the timeout outcome.
        _asyncTxManager.RemoteCommsSetup.ErrorTimeout -= OnRemoteCommsSetupErrorTimeout;
        _asyncTxManager.RemoteCommsSetup.ErrorTimeout += OnRemoteCommsSetupErrorTimeout;

        // OnNavigatedFrom sets SelectedDevice to null, so every return to the page takes this path
        // whenever a current device is set.
        if (SelectedDevice == null)
        {
            if (AppContextManager.CurrentDevice is not null)
            {
                // Fetches the entity by the current device's id rather than reusing the context
                // object.
                var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice!.DeviceId);
                // This context call is made before SelectedDevice is set and before the first
                // Setup.
                AppContextManager.SetMqttSetupCurrentDevice();
                SelectedDevice = device;
                // Maps the cached setup at once instead of waiting for the first timer tick.
                Setup();
            }
        }

        // The timer starts even when no device was found. Setup then does nothing beyond
        // base.Setup because SelectedDevice is null.
        _timer.Start();
        // The title falls back to an empty string when there is no selected device.
        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        // Stopping the timer first prevents a tick from mapping into the form while the page is
        // being left.
        _timer.Stop();
        // Clearing the device makes the next OnNavigatedTo fetch it again and run Setup.
        SelectedDevice = null;
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _timer.Tick -= TimerOnTick;
    }

    /// <summary>
    /// Runs when the page is torn down. It is the counterpart of the add calls in OnNavigatedTo.
    /// </summary>
    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.RemoteCommsSetup.SavedOk -= OnRemoteCommsSetupSavedOk;
        _asyncTxManager.RemoteCommsSetup.ErrorTimeout -= OnRemoteCommsSetupErrorTimeout;
    }

    /// <summary>
    /// Raised by the shared sender when a send started in Save2 completes. It may arrive off the UI
    /// thread, so the edit flags are cleared on the main thread.
    /// </summary>
    private void OnRemoteCommsSetupSavedOk(object? sender, EventArgs e)
    {
        // Requests the remote setup again so the data cache holds what the device now has. Later
        // ticks then map those values into the form.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoRemoteSetup);
        // Balances the Pause in Save2. Without this the scheduler would stay paused after a
        // successful save.
        AppContextManager.BrokerScheduler.Resume();
        //clear IsEdit on main thread whether it's called from background thread or not
        InvokeOnMainThread(() =>
        {
            IsEdit = false;
            IsAdvanceEdit = false;
        });
        // The success message is shown after the edit flags are queued for clearing.
        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success, true);
    }

    /// <summary>
    /// Timeout path of the same send. It also refreshes and resumes, so a failed save neither
    /// leaves the scheduler paused nor keeps stale form values.
    /// </summary>
    private void OnRemoteCommsSetupErrorTimeout(object? sender, EventArgs e)
    {
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoRemoteSetup);
        AppContextManager.BrokerScheduler.Resume();
        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error, true);
    }

    protected override void Edit()
    {
        // A SetupRxTime of DateTime.MinValue is treated as no setup collected yet, and editing is
        // refused with an error.
        if (RemoteCommsSetup.SetupRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error, true);
            return;
        }

        // base.Edit runs before the limp fields are cleared below.
        base.Edit();
        var dataCache = AppContextManager.DataCache!;
        // When the charge side does not allow the limited power stage, all charge limp and ramp
        // fields are set to 0. Under that flag, Validate requires these fields to be zero for the
        // RamAmmeter and MaxCurrentOffload templates, and requires the limp amp and volt to be
        // zero for the others.
        if (!dataCache.ControlChargeSetup.AllowLimPowerStage)
        {
            RemoteCommsSetup.Charge_LimpVolt = 0;
            RemoteCommsSetup.Charge_LimpAmp = 0;
            RemoteCommsSetup.Charge_LimpVA = 0;
            RemoteCommsSetup.Charge_Ramp1Amp = 0;
            RemoteCommsSetup.Charge_Ramp2Amp = 0;
            RemoteCommsSetup.Charge_Ramp3Amp = 0;
            RemoteCommsSetup.Charge_Ramp1Soc = 0;
            RemoteCommsSetup.Charge_Ramp2Soc = 0;
            RemoteCommsSetup.Charge_Ramp3Soc = 0;
            RemoteCommsSetup.Charge_LimpSoc = 0;
        }

        // Same clearing for the discharge side, keyed on the discharge setup's flag.
        if (!dataCache.ControlDischargeSetup.AllowLimPowerStage)
        {
            RemoteCommsSetup.Discharge_LimpVolt = 0;
            RemoteCommsSetup.Discharge_LimpAmp = 0;
            RemoteCommsSetup.Discharge_LimpVA = 0;
            RemoteCommsSetup.Discharge_Ramp1Amp = 0;
            RemoteCommsSetup.Discharge_Ramp2Amp = 0;
            RemoteCommsSetup.Discharge_Ramp3Amp = 0;
            RemoteCommsSetup.Discharge_Ramp1Soc = 0;
            RemoteCommsSetup.Discharge_Ramp2Soc = 0;
            RemoteCommsSetup.Discharge_Ramp3Soc = 0;
            RemoteCommsSetup.Discharge_LimpSoc = 0;
        }
    }

    protected override void Default()
    {
        var dataCache = AppContextManager.DataCache!;
        // Defaults are derived from the CAN bus mode and the cached critical, charge, discharge
        // and cell group setups.
        var defaultSetup = _presetSetup.ControlRemote(
            dataCache.CommsChSetup.CanbusMode,
            dataCache.ControlCriticalSetup,
            dataCache.ControlChargeSetup,
            dataCache.ControlDischargeSetup,
            dataCache.CellGroupSetup
        );
        // Keeps the template the user has chosen instead of the preset's, so Default changes
        // values but not the template.
        defaultSetup.RemoteTemplate = RemoteCommsSetup.RemoteTemplate;
        // Fills the existing model from the defaults. Nothing is sent here; the values reach the
        // device only through Save.
        RemoteCommsSetup.Map(defaultSetup);
        // Shown as a warning, because the form now differs from what the device holds.
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Warning);
    }

    /// <summary>
    /// Called from OnNavigatedTo and on every timer tick through the main thread.
    /// </summary>
    protected override void Setup()
    {
        base.Setup();        
        if (SelectedDevice is not null)
        {
            // Maps from the shared data cache. IsEdit is passed so Map knows an edit is in
            // progress.
            RemoteCommsSetup.Map(AppContextManager.DataCache!, IsEdit);
        }
    }

    /// <summary>
    /// Validates the model, decides whether a PIN is needed, and then reaches Save2 either directly
    /// or after the PIN is sent.
    /// </summary>
    protected override async Task Save()
    {
        // Disables saving up front. Within this method it is set back to true only when the PIN
        // dialog faults or returns no result.
        CanSave = false;
        //Validations
        if (Validate())
        {
            // Called before ShowVerificationDialog decides whether a PIN must be asked for.
            AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
            if (AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
            {
                // The continuation is not tied to the UI thread, so its body is marshalled back
                // with InvokeOnMainThread before it touches the model or the messages.
                await _appDialogService.DisplayPinCodeAsync().ContinueWith(task =>
                {
                    InvokeOnMainThread(() =>
                    {
                        // A faulted task or a null result (the dialog was dismissed) re-enables
                        // saving without sending anything.
                        if (task is { IsFaulted: false, Result: not null })
                        {
                            try
                            {
                                // The PIN arrives as a string under the "Value" key.
                                var pass = task.Result.Parameters.GetValue<string>("Value");
                                // The PIN is transmitted before Save2, which then checks
                                // VerifiedTechAuth before building and sending the schema.
                                AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(pass);

                                Save2();
                            }
                            catch (Exception e)
                            {
                                // Any exception from reading the PIN, transmitting it, or Save2 is
                                // shown to the user as an error.
                                ShowResult(e.Message, ResultType.Error, true);
                                Console.WriteLine(e);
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
                // No PIN is needed, so the send goes ahead straight away.
                Save2();
            }
        }
    }

    /// <summary>
    /// Opens an integer numpad prefilled from the model for the given field. Current, voltage and
    /// ramp current fields get a scale from the cached remote setup.
    /// </summary>
    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            var dataCache = AppContextManager.DataCache!;
            // The numpad starts from the model's current value for this field type.
            var config = new NumpadParams(type, NumberStyles.Integer)
            {
                Value = RemoteCommsSetup.GetSetupModel(type)
            };
            // Each scaled group copies its scale onto the model (ScaleChgrVolt, ScaleChgrAmp,
            // ScaleDiscVolt, ScaleDiscAmp) and applies the same scale to the numpad. Types not
            // listed keep the plain integer configuration.
            switch (type)
            {
                case NumPadListType.RemoteCommChargerVoltMax:
                case NumPadListType.RemoteCommChargerVoltLimp:
                    // One scale serves both the max and the limp charge voltage.
                    var chargeScaleVolt = dataCache.ControlRemoteSetup.Charge_Scale16_volt;
                    RemoteCommsSetup.ScaleChgrVolt = chargeScaleVolt;
                    config.AdjustScale(chargeScaleVolt);
                    break;

                case NumPadListType.RemoteCommChargerAmpMax:
                case NumPadListType.RemoteCommChargerAmpLimp:
                case NumPadListType.RemoteCommChargerAmpRampVal3:
                case NumPadListType.RemoteCommChargerAmpRampVal2:
                case NumPadListType.RemoteCommChargerAmpRampVal1:
                    // One scale serves the max, limp and all three ramp charge currents.
                    var chargeScaleAmp = dataCache.ControlRemoteSetup.Charge_Scale16_amp;
                    RemoteCommsSetup.ScaleChgrAmp = chargeScaleAmp;
                    config.AdjustScale(chargeScaleAmp);
                    break;

                case NumPadListType.RemoteCommDischargerVoltMax:
                case NumPadListType.RemoteCommDischargerVoltLimp:
                    // Discharge voltage scale, shared by the max and limp entries.
                    var discScaleVolt = dataCache.ControlRemoteSetup.Discharge_Scale16_volt;
                    RemoteCommsSetup.ScaleDiscVolt = discScaleVolt;
                    config.AdjustScale(discScaleVolt);
                    break;

                case NumPadListType.RemoteCommDischargerAmpMax:
                case NumPadListType.RemoteCommDischargerAmpLimp:
                case NumPadListType.RemoteCommDischargerAmpRampVal3:
                case NumPadListType.RemoteCommDischargerAmpRampVal2:
                case NumPadListType.RemoteCommDischargerAmpRampVal1:
                    // Discharge current scale, shared by the max, limp and ramp entries.
                    var discScaleAmp = dataCache.ControlRemoteSetup.Discharge_Scale16_amp;
                    RemoteCommsSetup.ScaleDiscAmp = discScaleAmp;
                    config.AdjustScale(discScaleAmp);
                    break;
            }

            // The dialog title comes from the enum's description.
            var result =
                await _appDialogService.DisplayNumpadAsync(type.GetDescription()!, config);
            if (result != null)
            {
                // A null result means the numpad was cancelled and the model is left unchanged.
                // Otherwise the returned text is parsed with decimal.Parse under the invariant
                // culture the numpad writes it in.
                var value = decimal.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                // The parsed decimal is stored under the same field type that opened the numpad.
                RemoteCommsSetup.SetValue(type, value);
            }
        });        
    }

    /// <summary>
    /// Shows the choices defined for the picker type and stores the chosen string on the model. A
    /// null result leaves the model unchanged.
    /// </summary>
    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // The choices come from the picker type itself.
            var config = type.GetValues();
            var result =
                await _appDialogService.DisplayPickerDialogAsync(type.GetDescription()!, config);
            if (result != null)
            {
                var value = result.Parameters.GetValue<string>("Value");
                // The value is stored as the raw string the picker returned.
                RemoteCommsSetup.SetValue(type, value);
            }
        });        
    }

    /// <summary>
    /// Returns true when the current template's rules pass. Otherwise it shows the message and
    /// returns false. The message travels as an exception that the catch below turns into the user
    /// message. Within each side, the else-if chain keeps only the first failed check. The
    /// discharge checks run after the charge checks and assign the same variable, so one message is
    /// shown at most.
    /// </summary>
    private bool Validate()
    {
        try
        {
            var dataCache = AppContextManager.DataCache!;
            // An empty message after the switch means every check passed.
            var message = string.Empty;

            // Templates not handled by a case leave the message empty and pass.
            switch (RemoteCommsSetup.RemoteTemplate)
            {
                #region Remote Ammeter

                // With the charge limp stage allowed, charge SoC points must fall strictly:
                // Ramp3Soc < Ramp2Soc < Ramp1Soc < LimpSoc. Amps must fall strictly from NormAmp
                // through Ramp3, Ramp2 and Ramp1 to LimpAmp, and LimpAmp and LimpVolt must be
                // non-zero. For example, LimpSoc 20, Ramp1 15, Ramp2 10, Ramp3 5 passes, while
                // Ramp3 10 with Ramp2 10 fails the first check.
                case RemoteTemplateOptions.RamAmmeter:
                    if (dataCache.ControlChargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Charge_Ramp3Soc >= RemoteCommsSetup.Charge_Ramp2Soc)
                        {
                            message = "SoC% #3 needs to be below #2 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Soc >= RemoteCommsSetup.Charge_Ramp1Soc)
                        {
                            message = "SoC% #2 needs to be below #1 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Soc >= RemoteCommsSetup.Charge_LimpSoc)
                        {
                            message = "SoC% #1 needs to be below #Low for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_NormAmp <= RemoteCommsSetup.Charge_Ramp3Amp)
                        {
                            message = "Amp #Max needs to be above #3 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp3Amp <= RemoteCommsSetup.Charge_Ramp2Amp)
                        {
                            message = "Amp #3 needs to be above #2 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Amp <= RemoteCommsSetup.Charge_Ramp1Amp)
                        {
                            message = "Amp #2 needs to be above #1 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Amp <= RemoteCommsSetup.Charge_LimpAmp)
                        {
                            message = "Amp #1 needs to be above #Low for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Charge";
                        }
                    }
                    else
                    {
                        // Without the limp stage, NormAmp must be non-zero and every ramp and limp
                        // value must be zero. Edit's clearing already meets these zero rules.
                        if (RemoteCommsSetup.Charge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp3Soc > 0)
                        {
                            message = "SoC% #3 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Soc > 0)
                        {
                            message = "SoC% #2 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Soc > 0)
                        {
                            message = "SoC% #1 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp3Amp > 0)
                        {
                            message = "Amp #3 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Amp > 0)
                        {
                            message = "Amp #2 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Amp > 0)
                        {
                            message = "Amp #1 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Charge";
                        }
                    }

                    //Discharge
                    if (dataCache.ControlDischargeSetup.AllowLimPowerStage)
                    {
                        // Discharge SoC points rise instead: Ramp3Soc > Ramp2Soc > Ramp1Soc >
                        // LimpSoc. For example, LimpSoc 10, Ramp1 20, Ramp2 30, Ramp3 40 passes.
                        // The amp order and non-zero rules match the charge side.
                        if (RemoteCommsSetup.Discharge_Ramp3Soc <= RemoteCommsSetup.Discharge_Ramp2Soc)
                        {
                            message = "SoC% #3 needs to be above #2 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Soc <= RemoteCommsSetup.Discharge_Ramp1Soc)
                        {
                            message = "SoC% #2 needs to be above #1 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Soc <= RemoteCommsSetup.Discharge_LimpSoc)
                        {
                            message = "SoC% #1 needs to be above #Low for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_NormAmp <= RemoteCommsSetup.Discharge_Ramp3Amp)
                        {
                            message = "Amp #Max needs to be above #3 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp3Amp <= RemoteCommsSetup.Discharge_Ramp2Amp)
                        {
                            message = "Amp #3 needs to be above #2 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Amp <= RemoteCommsSetup.Discharge_Ramp1Amp)
                        {
                            message = "Amp #2 needs to be above #1 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Amp <= RemoteCommsSetup.Discharge_LimpAmp)
                        {
                            message = "Amp #1 needs to be above #Low for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Discharge";
                        }
                    }
                    else
                    {
                        // Without the discharge limp stage, NormAmp must be non-zero and all
                        // discharge ramp and limp values must be zero.
                        if (RemoteCommsSetup.Discharge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp3Soc > 0)
                        {
                            message = "SoC% #3 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Soc > 0)
                        {
                            message = "SoC% #2 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Soc > 0)
                        {
                            message = "SoC% #1 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp3Amp > 0)
                        {
                            message = "Amp #3 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Amp > 0)
                        {
                            message = "Amp #2 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Amp > 0)
                        {
                            message = "Amp #1 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Discharge";
                        }
                    }

                    break;

                #endregion

                #region Aux Bat Charger

                // Both controller templates skip ramp checks. With the limp stage allowed, NormAmp
                // must exceed LimpAmp, and LimpAmp and LimpVolt must be non-zero. Without it, only
                // NormAmp must be non-zero and the limp values zero.
                case RemoteTemplateOptions.GoodAmpDsgController:
                case RemoteTemplateOptions.BadAmpDsgController:
                    if (dataCache.ControlChargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Charge_NormAmp <= RemoteCommsSetup.Charge_LimpAmp)
                        {
                            message = "Amp #Max needs to be above #Low for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Charge";
                        }
                    }
                    else
                    {
                        if (RemoteCommsSetup.Charge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Charge";
                        }
                    }

                    //Discharge
                    if (dataCache.ControlDischargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Discharge_NormAmp <= RemoteCommsSetup.Discharge_LimpAmp)
                        {
                            message = "Amp #Max needs to be above #Low for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Discharge";
                        }
                    }
                    else
                    {
                        if (RemoteCommsSetup.Discharge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Discharge";
                        }
                    }

                    break;

                #endregion

                #region Max Offload

                // Applies the same charge and discharge rules as the RamAmmeter template.
                case RemoteTemplateOptions.MaxCurrentOffload:
                    if (dataCache.ControlChargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Charge_Ramp3Soc >= RemoteCommsSetup.Charge_Ramp2Soc)
                        {
                            message = "SoC% #3 needs to be below #2 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Soc >= RemoteCommsSetup.Charge_Ramp1Soc)
                        {
                            message = "SoC% #2 needs to be below #1 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Soc >= RemoteCommsSetup.Charge_LimpSoc)
                        {
                            message = "SoC% #1 needs to be below #Low for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_NormAmp <= RemoteCommsSetup.Charge_Ramp3Amp)
                        {
                            message = "Amp #Max needs to be above #3 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp3Amp <= RemoteCommsSetup.Charge_Ramp2Amp)
                        {
                            message = "Amp #3 needs to be above #2 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Amp <= RemoteCommsSetup.Charge_Ramp1Amp)
                        {
                            message = "Amp #2 needs to be above #1 for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Amp <= RemoteCommsSetup.Charge_LimpAmp)
                        {
                            message = "Amp #1 needs to be above #Low for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Charge";
                        }
                    }
                    else
                    {
                        if (RemoteCommsSetup.Charge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp3Soc > 0)
                        {
                            message = "SoC% #3 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Soc > 0)
                        {
                            message = "SoC% #2 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Soc > 0)
                        {
                            message = "SoC% #1 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp3Amp > 0)
                        {
                            message = "Amp #3 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp2Amp > 0)
                        {
                            message = "Amp #2 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_Ramp1Amp > 0)
                        {
                            message = "Amp #1 needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Charge";
                        }
                    }

                    //Discharge
                    if (dataCache.ControlDischargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Discharge_Ramp3Soc <= RemoteCommsSetup.Discharge_Ramp2Soc)
                        {
                            message = "SoC% #3 needs to be above #2 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Soc <= RemoteCommsSetup.Discharge_Ramp1Soc)
                        {
                            message = "SoC% #2 needs to be above #1 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Soc <= RemoteCommsSetup.Discharge_LimpSoc)
                        {
                            message = "SoC% #1 needs to be above #Low for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_NormAmp <= RemoteCommsSetup.Discharge_Ramp3Amp)
                        {
                            message = "Amp #Max needs to be above #3 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp3Amp <= RemoteCommsSetup.Discharge_Ramp2Amp)
                        {
                            message = "Amp #3 needs to be above #2 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Amp <= RemoteCommsSetup.Discharge_Ramp1Amp)
                        {
                            message = "Amp #2 needs to be above #1 for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Amp <= RemoteCommsSetup.Discharge_LimpAmp)
                        {
                            message = "Amp #1 needs to be above #Low for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Discharge";
                        }
                    }
                    else
                    {
                        if (RemoteCommsSetup.Discharge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp3Soc > 0)
                        {
                            message = "SoC% #3 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Soc > 0)
                        {
                            message = "SoC% #2 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Soc > 0)
                        {
                            message = "SoC% #1 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp3Amp > 0)
                        {
                            message = "Amp #3 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp2Amp > 0)
                        {
                            message = "Amp #2 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_Ramp1Amp > 0)
                        {
                            message = "Amp #1 needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Discharge";
                        }
                    }

                    break;

                #endregion

                #region Shunt IVT

                // Both shunt templates have no checks, so Validate returns true for them.
                case RemoteTemplateOptions.ShuntIVT500A:
                case RemoteTemplateOptions.ShuntIVT1100A:
                    break;

                #endregion

                #region Zubax Target

                // With the limp stage allowed, only LimpAmp and LimpVolt must be non-zero; NormAmp
                // is not compared with LimpAmp. Without it, NormAmp must be non-zero and the limp
                // values zero.
                case RemoteTemplateOptions.ZubaxTarget:
                    if (dataCache.ControlChargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Charge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Charge";
                        }
                    }
                    else
                    {
                        if (RemoteCommsSetup.Charge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Charge";
                        }
                        else if (RemoteCommsSetup.Charge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Charge";
                        }
                    }

                    //Discharge
                    if (dataCache.ControlDischargeSetup.AllowLimPowerStage)
                    {
                        if (RemoteCommsSetup.Discharge_LimpAmp == 0)
                        {
                            message = "Amp #Low cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt == 0)
                        {
                            message = "Volt #Low cannot be zero for Discharge";
                        }
                    }
                    else
                    {
                        if (RemoteCommsSetup.Discharge_NormAmp == 0)
                        {
                            message = "Amp #Max cannot be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpAmp > 0)
                        {
                            message = "Amp #Low needs to be zero for Discharge";
                        }
                        else if (RemoteCommsSetup.Discharge_LimpVolt > 0)
                        {
                            message = "Volt #Low needs to be zero for Discharge";
                        }
                    }

                    break;

                    #endregion
            }

            // A set message is thrown and caught below, which logs it and shows it as an error.
            if (!string.IsNullOrEmpty(message))
            {
                throw new Exception(message);
            }

            return true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error, true);
            return false;
        }
    }

    /// <summary>
    /// Each device update replaces SelectedDevice. The form values themselves change on the next
    /// timer tick through Setup.
    /// </summary>
    private void OnDeviceDataUpdated(object? sender, DeviceEntity e)
    {
        SelectedDevice = e;
    }

    /// <summary>
    /// The tick may be raised off the UI thread, so Setup is queued on the main thread.
    /// </summary>
    private void TimerOnTick(object? sender, EventArgs e)
    {
        InvokeOnMainThread(Setup);
    }

    /// <summary>
    /// Sends the model when the device is verified for tech setup. Otherwise it reports that the
    /// device is not in setup mode.
    /// </summary>
    private void Save2()
    {
        // The sending message is shown before the check and is replaced by the error message if
        // the check fails.
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Warning, true);

        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            // The schema is built from the model as it stands after validation.
            var schema = RemoteCommsSetup.MapSchema();
            // The scheduler is paused before the send. Only the SavedOk and ErrorTimeout handlers
            // resume it.
            AppContextManager.BrokerScheduler.Pause();
            _asyncTxManager.RemoteCommsSetup.BeginSend(schema);
        }
        else
        {
            // On this path nothing is sent and the scheduler is not paused, so no outcome event
            // follows.
            ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error, true);
        }
    }
}
