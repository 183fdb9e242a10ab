/*
 * Drives the expansion hardware configuration page: it loads the expansion setup model from the
 * shared data cache, lets the user pick a template, an LED status mode and per-slot functions,
 * then validates and sends the result. Arriving on the page subscribes to device data, a repeating
 * timer and the sender's outcome events. Each tick re-runs Setup on the main thread, so the model
 * keeps following fresh cached data until the user enters edit mode. Save validates by supervisor
 * model, checks authorisation, maps the model to a schema, pauses the broker scheduler and begins
 * an asynchronous send. The SavedOk and ErrorTimeout handlers ask for fresh setup info and resume
 * the scheduler; leaving the page stops the timer and unsubscribes, and Destroy detaches the
 * sender handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Exceptions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.ViewModels.Configuration;

public partial class ExpansionHardwarePageViewModel : ConfigViewModelBase
{
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly IWatchMonToolkitSettings _toolkitSetting;
    /// <summary>
    /// Ticks call Setup, so the interval set in the constructor controls how often the page
    /// re-reads the cache while not editing.
    /// </summary>
    private readonly ITimer _timer;
    private readonly IAppDialogService _appDialogService;
    private readonly IPresetSetupAgent _presetSetup;

    /// <summary>
    /// Filled from DataCache in Setup and from the preset in Default; Save maps it to the schema
    /// that is sent.
    /// </summary>
    [ObservableProperty]
    private ExpansionSetupModel _expansionSetup = new();

    /// <summary>
    /// Held apart from the model; Save writes this key over the ExtensionTemplate that MapSchema
    /// produced.
    /// </summary>
    [ObservableProperty]
    private KeyValuePair<ExtensionTemplateOptions, string> _selectedTemplate;

    /// <summary>
    /// Sent only while RemoteLedVisible is true; otherwise Save sends NeoPixelExtStatusModes.None
    /// in its place.
    /// </summary>
    [ObservableProperty]
    private KeyValuePair<NeoPixelExtStatusModes, string> _selectedNeoPixel;

    /// <summary>
    /// Keys are the enum values and values are display strings; pickers match a choice back to its
    /// key by the display string.
    /// </summary>
    [ObservableProperty]
    private Dictionary<ExtensionTemplateOptions, string> _templates;

    [ObservableProperty]
    private Dictionary<NeoPixelExtStatusModes, string> _neoPixelExtStatModes;

    /// <summary>
    /// Set only by SetRemoteLed, from the chosen template.
    /// </summary>
    [ObservableProperty]
    private bool _remoteLedVisible;

    public ExpansionHardwarePageViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel, IDeviceManager deviceManager, IAsyncTxManager asyncTxManager,
        IWatchMonToolkitSettings toolkitSetting, ITimer timer, IPresetSetupAgent presetSetupAgent, IAppDialogService appDialogService,
        IMenuNavigationService menuNavigationService)
        : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ExpansionSetups, menuNavigationService)
    {
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _toolkitSetting = toolkitSetting;
        _timer = timer;
        _appDialogService = appDialogService;
        _presetSetup = presetSetupAgent;

        _timer.SetInterval(1000);
        Templates = typeof(ExtensionTemplateOptions).ToDictionary<ExtensionTemplateOptions>();
        // The selection starts at the None template; SelectedNeoPixel is not set here and keeps
        // its default until Setup or Default runs.
        SelectedTemplate = Templates.FirstOrDefault(x => x.Key == ExtensionTemplateOptions.None);
        NeoPixelExtStatModes = typeof(NeoPixelExtStatusModes).ToDictionary<NeoPixelExtStatusModes>();
    }

    protected override async Task Save()
    {
        // Cleared before validation; in this method only the cancelled or faulted PIN dialog path
        // sets it back to true.
        CanSave = false;

        // Validate reports its own errors through ShowResult and returns false, so a failed check
        // ends Save here.
        if (Validate())
        {
            AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
            var result = AppContextManager.DataAgent.Authorisation.ShowVerificationDialog();
            // A false result sends straight away; a true result asks for a PIN first and sends
            // from the dialog continuation.
            if (!result)
            {
                ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Warning, true);
                // The send goes out only when tech authorisation is verified; otherwise a
                // not-in-setup-mode error is shown.
                if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
                {
                    var setup = ExpansionSetup.MapSchema();
                    setup.ExtensionTemplate = SelectedTemplate.Key;
                    setup.NeoPixelExtStatusMode = RemoteLedVisible ? SelectedNeoPixel.Key : NeoPixelExtStatusModes.None;
                    // The scheduler is resumed only by the SavedOk and ErrorTimeout handlers, so
                    // both must stay attached while a send is in flight.
                    AppContextManager.BrokerScheduler.Pause();
                    // Starts the send and returns; the outcome arrives later through the SavedOk
                    // or ErrorTimeout events.
                    _asyncTxManager.ExpansionSetup.BeginSend(setup);
                }
                else
                {
                    ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error, true);
                }
            }
            else
            {
                await _appDialogService.DisplayPinCodeAsync().ContinueWith(task =>
                {
                    // The continuation work is moved back onto the main thread because it changes
                    // properties the page is bound to.
                    InvokeOnMainThread(() =>
                    {
                        // IsFaulted is tested first so that Result, which throws on a faulted
                        // task, is read only when the dialog completed normally.
                        if (!task.IsFaulted && task.Result != null)
                        {
                            try
                            {
                                var value = task.Result.Parameters.GetValue<string>("Value");

                                // The entered PIN is passed on before VerifiedTechAuth is checked,
                                // so that check runs after the PIN has been handed over.
                                AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(value);

                                ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Warning, true);
                                if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
                                {
                                    var setup = ExpansionSetup.MapSchema();
                                    setup.ExtensionTemplate = SelectedTemplate.Key;
                                    setup.NeoPixelExtStatusMode = RemoteLedVisible ? SelectedNeoPixel.Key : NeoPixelExtStatusModes.None;
                                    AppContextManager.BrokerScheduler.Pause();
                                    _asyncTxManager.ExpansionSetup.BeginSend(setup);
                                }
                                else
                                {
                                    ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure while reading the PIN, authorising or starting the
                                // send is shown as an error; CanSave is not restored in this
                                // branch.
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
        }
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // A template display string returned from a list page only changes the selection; if no
        // entry matches, FirstOrDefault yields a default pair.
        if (parameters.TryGetValue("SelectedFromList", out string selected))
        {
            SelectedTemplate = Templates.FirstOrDefault(x => x.Value == selected);
        }
        else
        {
            _deviceManager.SubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _timer.Tick += TimerOnTick;
            _timer.Start();
            // Removing before adding keeps a single handler attached across repeated visits;
            // OnNavigatedFrom leaves these two in place, and only Destroy removes them.
            _asyncTxManager.ExpansionSetup.SavedOk -= OnExpansionSetupSavedOk;
            _asyncTxManager.ExpansionSetup.SavedOk += OnExpansionSetupSavedOk;
            _asyncTxManager.ExpansionSetup.ErrorTimeout -= OnExpansionSetupErrorTimeout;
            _asyncTxManager.ExpansionSetup.ErrorTimeout += OnExpansionSetupErrorTimeout;

            // OnNavigatedFrom clears SelectedDevice, so the device is fetched again on each fresh
            // visit; Setup runs at once instead of waiting for the first tick.
            if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
            {
                var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
                AppContextManager.SetMqttSetupCurrentDevice();
                SelectedDevice = device;
                Setup();
            }

            // The title falls back to an empty string when no device is known.
            PageTitle = SelectedDevice?.Name ?? "";
        }
    }

    protected override void Edit()
    {
        // DateTime.MinValue means no setup has been received into the model yet, so editing is
        // refused.
        if (ExpansionSetup.SetupRxTime == DateTime.MinValue)
        {
            ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error, true);
            return;
        }
        base.Edit();
    }

    protected override void Default()
    {
        var setup = _presetSetup.HardwareExpansion();

        // Preset values replace the model, then the two selections and the feature models are
        // re-derived from it, so the page matches the preset.
        ExpansionSetup.Setup(setup);
        SelectedTemplate = Templates.FirstOrDefault(x => x.Key == ExpansionSetup.ExtensionTemplate);
        SelectedNeoPixel = NeoPixelExtStatModes.FirstOrDefault(x => x.Key == ExpansionSetup.NeoPixelExtStatusMode);
        SetExpansionFeatures(SelectedTemplate.Key);

        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Warning, false);
    }

    protected override void Setup()
    {
        base.Setup();

        // The IsEdit guard stops the repeating tick from overwriting the user's changes; without a
        // device nothing is loaded.
        if (SelectedDevice != null && !IsEdit)
        {
            ExpansionSetup.Map(AppContextManager.DataCache);
            ExpansionSetup.SetWifiUpdateVisibility(_toolkitSetting.SystemFeatueEnabled);

            SelectedTemplate = Templates.FirstOrDefault(x => x.Key == ExpansionSetup.ExtensionTemplate);
            SelectedNeoPixel = NeoPixelExtStatModes.FirstOrDefault(x => x.Key == ExpansionSetup.NeoPixelExtStatusMode);

            // Re-applied on every refresh, so feature models and LED visibility follow the
            // template just read from the cache.
            SetExpansionFeatures(SelectedTemplate.Key);
        }
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);

        // Stopping the timer and clearing SelectedDevice stop refreshes and force a device fetch
        // on the next visit; the sender handlers stay attached.
        _timer.Stop();
        SelectedDevice = null;
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _timer.Tick -= TimerOnTick;
    }

    protected override void Destroy()
    {
        // The sender is shared, so a page that is gone no longer answers its outcomes.
        _asyncTxManager.ExpansionSetup.SavedOk -= OnExpansionSetupSavedOk;
        _asyncTxManager.ExpansionSetup.ErrorTimeout -= OnExpansionSetupErrorTimeout;
    }

    private void OnExpansionSetupSavedOk(object sender, EventArgs e)
    {
        // Requesting fresh expansion info refreshes the cache; resuming undoes the pause made in
        // Save.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoExpansionSetup);
        AppContextManager.BrokerScheduler.Resume();
        InvokeOnMainThread(() =>
        {
            // Leaving edit mode lets the timer-driven Setup resume refreshing the page from the
            // cache.
            IsEdit = false;
            IsAdvanceEdit = false;
        });
        ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success, true);
    }

    private void OnExpansionSetupErrorTimeout(object sender, EventArgs e)
    {
        // The same refresh and resume as on success, but edit mode is kept, so Setup still skips
        // the user's entered values.
        AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoExpansionSetup);
        AppContextManager.BrokerScheduler.Resume();
        ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error, true);
    }

    private void SetExpansionFeatures(ExtensionTemplateOptions option)
    {
        // Each output is told the template and whether it already has a non-zero selection, so a
        // key of 0 counts as no selection.
        ExpansionSetup.FeatureOut1.SetFeature(option, ExpansionSetup.FeatureOut1.Selected.Key != 0);
        ExpansionSetup.FeatureOut2.SetFeature(option, ExpansionSetup.FeatureOut2.Selected.Key != 0);
        ExpansionSetup.FeatureOut3.SetFeature(option, ExpansionSetup.FeatureOut3.Selected.Key != 0);
        ExpansionSetup.FeatureOut4.SetFeature(option, ExpansionSetup.FeatureOut4.Selected.Key != 0);
        ExpansionSetup.FeatureOut5.SetFeature(option, ExpansionSetup.FeatureOut5.Selected.Key != 0);
        ExpansionSetup.FeatureOut6.SetFeature(option, ExpansionSetup.FeatureOut6.Selected.Key != 0);
        ExpansionSetup.FeatureOut7.SetFeature(option, ExpansionSetup.FeatureOut7.Selected.Key != 0);
        ExpansionSetup.FeatureOut8.SetFeature(option, ExpansionSetup.FeatureOut8.Selected.Key != 0);
        ExpansionSetup.FeatureOut9.SetFeature(option, ExpansionSetup.FeatureOut9.Selected.Key != 0);
        ExpansionSetup.FeatureOut10.SetFeature(option, ExpansionSetup.FeatureOut10.Selected.Key != 0);

        ExpansionSetup.FeatureIn1.SetFeature(option, ExpansionSetup.FeatureIn1.Selected.Key != 0);
        ExpansionSetup.FeatureIn2.SetFeature(option, ExpansionSetup.FeatureIn2.Selected.Key != 0);
        ExpansionSetup.FeatureIn3.SetFeature(option, ExpansionSetup.FeatureIn3.Selected.Key != 0);
        ExpansionSetup.FeatureIn4.SetFeature(option, ExpansionSetup.FeatureIn4.Selected.Key != 0);
        ExpansionSetup.FeatureIn5.SetFeature(option, ExpansionSetup.FeatureIn5.Selected.Key != 0);
        ExpansionSetup.FeatureIn6.SetFeature(option, ExpansionSetup.FeatureIn6.Selected.Key != 0);
        // The two analog inputs are always passed false, whatever their current selection.
        ExpansionSetup.FeatureAIN1.SetFeature(option, false);
        ExpansionSetup.FeatureAIN2.SetFeature(option, false);

        SetRemoteLed(option);
    }

    private void SetRemoteLed(ExtensionTemplateOptions option)
    {
        // The five listed templates hide the remote LED and any other template shows it; for
        // example, Habshunt30 hides it, so Save then sends NeoPixel mode None.
        switch (option)
        {
            case ExtensionTemplateOptions.None:
            case ExtensionTemplateOptions.Universal:
            case ExtensionTemplateOptions.VariableLoadDiversion:
            case ExtensionTemplateOptions.HabShunt:
            case ExtensionTemplateOptions.Habshunt30:
                RemoteLedVisible = false;
                break;

            default:
                RemoteLedVisible = true;
                break;
        }
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        // Setup changes bound properties, so it is routed through InvokeOnMainThread.
        base.InvokeOnMainThread(Setup);
    }

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        // Only the device is replaced here; the model is reloaded from the cache on the next tick.
        SelectedDevice = e;
    }

    #region Validation

    private bool FeatureOutUndefined()
    {
        // True when any of the ten outputs is Undefined; None still counts as defined here.
        return ExpansionSetup.FeatureOut1.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut2.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut3.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut4.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut5.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut6.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut7.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut8.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut9.Selected.Key == RelayAssignments.Undefined ||
               ExpansionSetup.FeatureOut10.Selected.Key == RelayAssignments.Undefined;
    }

    private void VerifyAuthorisationAgent()
    {
        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
        // The dialog result is discarded here; Save calls both methods again and acts on the
        // result.
        AppContextManager.DataAgent.Authorisation.ShowVerificationDialog();
    }

    private bool Validate()
    {
        try
        {
            var inStreamRm = AppContextManager.DataCache;
            var connStats = AppContextManager.ConnectionStats;
            // A Watchmon6 passes this test only from firmware version 4; for example, a Watchmon6
            // on version 3 is not caught here or by the Watchmon7 branch, so it falls through to
            // the strict per-slot input checks below.
            if ((connStats.SupervisorFwModel == SupervisorModels.Watchmon6 && connStats.SupervisorFwVersion >= 4) ||
                connStats.SupervisorFwModel == SupervisorModels.Supervisor4MkII ||
                connStats.SupervisorFwModel == SupervisorModels.Watchmon5 ||
                connStats.SupervisorFwModel == SupervisorModels.Supervisor6MkII)
            {
                if (FeatureOutUndefined())
                    throw new SavingException("Output cannot be Undefined");

                // Checks if there are identical output functions
                if ((connStats.SupervisorFwModel == SupervisorModels.Supervisor4MkII && inStreamRm.SystemSetup.BuildNo <= 39) ||
                    (connStats.SupervisorFwModel == SupervisorModels.Watchmon6 && inStreamRm.SystemSetup.BuildNo <= 92) ||
                    (connStats.SupervisorFwModel == SupervisorModels.Watchmon5 && inStreamRm.SystemSetup.BuildNo <= 67) ||
                    (connStats.SupervisorFwModel == SupervisorModels.Supervisor6MkII && inStreamRm.SystemSetup.BuildNo <= 53))
                {
                    if (VerifyHasOutputFunctionDuplicates())
                        throw new SavingException("Output functions cannot be assigned more than once");
                }

                if (VerifyHasInputFunctionDuplicates())
                    throw new SavingException("Input functions cannot be assigned more than once");

                VerifyAuthorisationAgent();
                return true;
            }

            if (connStats.SupervisorFwModel == SupervisorModels.Watchmon7)
            {
                if (FeatureOutUndefined())
                    throw new SavingException("Output cannot be assigned");

                // A Watchmon7 allows no input functions, no template and no NeoPixel mode; the
                // NeoPixel check reads the selection even when RemoteLedVisible is false.
                if (ExpansionSetup.FeatureIn1.Selected.Key != ExtensionInputOptions.Undefined ||
                    ExpansionSetup.FeatureIn2.Selected.Key != ExtensionInputOptions.Undefined ||
                    ExpansionSetup.FeatureIn3.Selected.Key != ExtensionInputOptions.Undefined ||
                    ExpansionSetup.FeatureIn4.Selected.Key != ExtensionInputOptions.Undefined ||
                    ExpansionSetup.FeatureIn5.Selected.Key != ExtensionInputOptions.Undefined ||
                    ExpansionSetup.FeatureIn6.Selected.Key != ExtensionInputOptions.Undefined)
                    throw new SavingException("Input cannot be assigned");
                if (SelectedTemplate.Key != ExtensionTemplateOptions.None)
                    throw new SavingException("Template cannot be assigned");
                if (SelectedNeoPixel.Key != NeoPixelExtStatusModes.None)
                    throw new SavingException("NeoPixelExtStatus cannot be assigned");

                VerifyAuthorisationAgent();
                return true;
            }

            // For the remaining models each input slot has a fixed role: input 1 run/idle, input 2
            // charge/normal, inputs 3, 5 and 6 a sense option, and input 4 nothing.
            if (ExpansionSetup.FeatureIn1.Selected.Key != ExtensionInputOptions.Undefined &&
                ExpansionSetup.FeatureIn1.Selected.Key != ExtensionInputOptions.RunIdleMode)
                throw new SavingException("Input 1 can only be Run/Idle");

            if (ExpansionSetup.FeatureIn2.Selected.Key != ExtensionInputOptions.Undefined &&
                ExpansionSetup.FeatureIn2.Selected.Key != ExtensionInputOptions.ChargeNormalMode)
                throw new SavingException("Input 2 can only be Charge/Normal");

            if (ExpansionSetup.FeatureIn3.Selected.Key != ExtensionInputOptions.Undefined &&
                ExpansionSetup.FeatureIn3.Selected.Key != ExtensionInputOptions.Sense20A &&
                ExpansionSetup.FeatureIn3.Selected.Key != ExtensionInputOptions.Sense75A)
                throw new SavingException("Input 3 can only be Critrical BattSense");

            if (ExpansionSetup.FeatureIn4.Selected.Key != ExtensionInputOptions.Undefined)
                throw new SavingException("Input 4 cannot be assigned");

            if (ExpansionSetup.FeatureIn5.Selected.Key != ExtensionInputOptions.Undefined &&
                ExpansionSetup.FeatureIn5.Selected.Key != ExtensionInputOptions.Sense20A &&
                ExpansionSetup.FeatureIn5.Selected.Key != ExtensionInputOptions.Sense75A)
                throw new SavingException("Input 5/A can only be Critrical BattSense");

            if (ExpansionSetup.FeatureIn6.Selected.Key != ExtensionInputOptions.Undefined &&
                ExpansionSetup.FeatureIn6.Selected.Key != ExtensionInputOptions.Sense20A &&
                ExpansionSetup.FeatureIn6.Selected.Key != ExtensionInputOptions.Sense75A)
                throw new SavingException("Input 6/B can only be Critrical BattSense");

            if (FeatureOutUndefined())
                throw new SavingException("Output cannot be Undefined");

            if (VerifyHasOutputFunctionDuplicates())
                throw new SavingException("Output functions cannot be assigned more than once");

            if (VerifyHasInputFunctionDuplicates())
                throw new SavingException("Input functions cannot be assigned more than once");

            VerifyAuthorisationAgent();
            return true;
        }
        catch (SavingException ex)
        {
            Console.Write(ex.Message);
            ShowResult(ex.Message, ResultType.Error, true);
            return false;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            ShowResult(ex.Message, ResultType.Error, true);
            return false;
        }
    }

    /// <summary>
    /// True when two outputs are given the same function; unassigned outputs are not counted.
    /// </summary>
    private bool VerifyHasOutputFunctionDuplicates()
    {
        var assigned = new[]
            {
                ExpansionSetup.FeatureOut1, ExpansionSetup.FeatureOut2, ExpansionSetup.FeatureOut3,
                ExpansionSetup.FeatureOut4, ExpansionSetup.FeatureOut5, ExpansionSetup.FeatureOut6,
                ExpansionSetup.FeatureOut7, ExpansionSetup.FeatureOut8, ExpansionSetup.FeatureOut9,
                ExpansionSetup.FeatureOut10
            }
            .Select(x => x.Selected.Key)
            .Where(x => x != RelayAssignments.None && x != RelayAssignments.Undefined)
            .ToList();
        // For example, output keys A, A, None, Undefined filter down to A, A; the count of 2
        // against 1 distinct key gives true.
        return assigned.Count != assigned.Distinct().Count();
    }

    /// <summary>
    /// True when two inputs are given the same function; unassigned inputs are not counted.
    /// </summary>
    private bool VerifyHasInputFunctionDuplicates()
    {
        var assigned = new[]
            {
                ExpansionSetup.FeatureIn1, ExpansionSetup.FeatureIn2, ExpansionSetup.FeatureIn3,
                ExpansionSetup.FeatureIn4, ExpansionSetup.FeatureIn5, ExpansionSetup.FeatureIn6
            }
            .Select(x => x.Selected.Key)
            .Where(x => x != ExtensionInputOptions.None && x != ExtensionInputOptions.Undefined)
            .ToList();
        // Works the same way as the output check; with no assigned inputs the list is empty, and 0
        // equals 0 gives false.
        return assigned.Count != assigned.Distinct().Count();
    }

    [RelayCommand]
    private async Task OpenPickerEx(object param)
    {
        string result;
        // The exact runtime type is compared, so param must not be null, and any other type leaves
        // every selection unchanged.
        if (param.GetType() == typeof(ExpansionFeatureModel<RelayAssignments>))
        {
            var ra = (ExpansionFeatureModel<RelayAssignments>)param;
            result = await OpenPicker(ra.Templates.Select(x => x.Value).ToArray());
            if (result == null)
                return;
            // The choice is matched back by display string, so the first entry with that text
            // wins.
            ra.Selected = ra.Templates.FirstOrDefault(x => x.Value == result);
        }
        else if (param.GetType() == typeof(ExpansionFeatureModel<ExtensionInputOptions>))
        {
            var eio = (ExpansionFeatureModel<ExtensionInputOptions>)param;
            result = await OpenPicker(eio.Templates.Select(x => x.Value).ToArray());
            if (result == null)
                return;
            eio.Selected = eio.Templates.FirstOrDefault(x => x.Value == result);
        }
    }

    [RelayCommand]
    private async Task OpenPickerETO(KeyValuePair<ExtensionTemplateOptions, string> template)
    {
        // The options are rebuilt from the enum rather than read from Templates, and the template
        // argument is not read.
        var values = typeof(ExtensionTemplateOptions).ToDictionary<ExtensionTemplateOptions>();
        var result = await OpenPicker(values.Select(x => x.Value).ToArray());
        if (result == null)
            return;
        SelectedTemplate = values.FirstOrDefault(x => x.Value == result);
        // A new template re-derives the feature models and remote LED visibility, as Setup and
        // Default do.
        SetExpansionFeatures(SelectedTemplate.Key);
    }

    [RelayCommand]
    private async Task OpenPickerNPESM(KeyValuePair<NeoPixelExtStatusModes, string> template)
    {
        var values = typeof(NeoPixelExtStatusModes).ToDictionary<NeoPixelExtStatusModes>();
        var result = await OpenPicker(values.Select(x => x.Value).ToArray());
        if (result == null)
            return;
        // Only the selection changes; whether the mode is sent still depends on RemoteLedVisible
        // at save time.
        SelectedNeoPixel = values.FirstOrDefault(x => x.Value == result);
    }

    private async Task<string> OpenPicker(string[] values)
    {
        // The picker opens with an empty title and lists the given display strings.
        var resaultDialog = await _appDialogService.DisplayPickerDialogAsync("", values);
        if (resaultDialog != null)
        {
            try
            {
                var val = resaultDialog.Parameters.GetValue<string>("Value");
                if (val != null)
                    return val;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        // Returns null when the dialog returns no result, when the value is missing, or when
        // reading it throws; every caller treats null as keep the current selection.
        return null;
    }

    #endregion
}
