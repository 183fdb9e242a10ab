/*
 * Drives a step-by-step device setup. The page maps collected device data into SetupWizard for
 * editing. On save it builds a full set of settings from presets and sends them to the device one
 * section at a time. While the page is shown, device updates and a timer re-run Setup until the
 * system setup has been collected. Save checks the wizard choices and authorisation, then Stage0
 * pauses the broker scheduler and fills _cache and the factory schemas in dependency order; stages
 * 1 to 18 each skip or send through one IAsyncTxManager sender, record a summary line on SavedOk
 * or ErrorTimeout, detach and call the next, ending in StageFinalOk.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings;
using Garlelio.Core.ToolkitBase.Settings.Types;
using Garlelio.Data.Extensions;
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
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;

namespace BrilaRo.ViewModels.Configuration;

public partial class SetupWizardPageViewModel : ConfigViewModelBase
{
    
    /// <summary>
    /// Dialog service used for PIN entry, numeric input and list picking; each dialog result is
    /// read from its Parameters under the key "Value".
    /// </summary>
    private readonly IAppDialogService _appDialogService;
    /// <summary>
    /// Source of device topics and the DeviceDataUpdated event; subscribed when the page is entered
    /// and released when it is left.
    /// </summary>
    private readonly IDeviceManager _deviceManager;

    /// <summary>
    /// Provisioning options sent by stage 17; Stage0DefaultMqttProvision fills them from the wizard
    /// toggles and the cached cloud key.
    /// </summary>
    private readonly MqttProvisionOptionSchema _factoryMqttProvision = new();
    /// <summary>
    /// Preliminary factory schema sent by stage 15 when factory steps are chosen;
    /// Stage0DefaultMqttProvision sets its flags.
    /// </summary>
    private readonly WizardPrelimSchema _factoryPrelim = new();
    /// <summary>
    /// Schema for the closing stage 18, which sends on every save; Stage0DefaultMqttProvision also
    /// sets its flags.
    /// </summary>
    private readonly WizardAfterSchema _wizardAfter = new();
    /// <summary>
    /// Working copy of every settings section that the stage senders read. The Stage0 methods
    /// rebuild it on each save, and later presets read sections filled earlier, so the Stage0 call
    /// order matters.
    /// </summary>
    private readonly WatchMonDeviceSettings _cache = new();
    /// <summary>
    /// _sbError and _sbOk each collect one line per stage or sub-task result. Save clears them at
    /// its start, and StageFinalOk copies them into the summary.
    /// </summary>
    private readonly StringBuilder _sbError = new();
    private readonly StringBuilder _sbOk = new();

    /// <summary>
    /// Localised labels for stages 1 to 18. Each label is the progress status when its stage starts
    /// and the stage's line in the OK or error summary.
    /// </summary>
    private readonly string _noteStage1 = WikiResources.Wizard_Stage1;
    private readonly string _noteStage2 = WikiResources.Wizard_Stage2;
    private readonly string _noteStage3 = WikiResources.Wizard_Stage3;
    private readonly string _noteStage4 = WikiResources.Wizard_Stage4;
    private readonly string _noteStage5 = WikiResources.Wizard_Stage5;
    private readonly string _noteStage6 = WikiResources.Wizard_Stage6;
    private readonly string _noteStage7 = WikiResources.Wizard_Stage7;
    private readonly string _noteStage8 = WikiResources.Wizard_Stage8;
    private readonly string _noteStage9 = WikiResources.Wizard_Stage9;
    private readonly string _noteStage10 = WikiResources.Wizard_Stage10;
    private readonly string _noteStage11 = WikiResources.Wizard_Stage11;
    private readonly string _noteStage12 = WikiResources.Wizard_Stage12;
    private readonly string _noteStage13 = WikiResources.Wizard_Stage13;
    private readonly string _noteStage14 = WikiResources.Wizard_Stage14;
    private readonly string _noteStage15 = WikiResources.Wizard_Stage15;
    private readonly string _noteStage16 = WikiResources.Wizard_Stage16;
    private readonly string _noteStage17 = WikiResources.Wizard_Stage17;
    private readonly string _noteStage18 = WikiResources.Wizard_Stage18;

    /// <summary>
    /// Editable wizard choices; Setup refreshes them from the data cache, and Validate and the
    /// Stage0 methods read them.
    /// </summary>
    [ObservableProperty] private SetupWizardModel _setupWizard = new();
    
    /// <summary>
    /// Progress text bound to the view; RefreshProgressive replaces it with each stage label or
    /// sender status message.
    /// </summary>
    [ObservableProperty] private string _status = "IDLE";
    /// <summary>
    /// Save sets this false at its start; StageFinalOk sets it true once ErrorMessages and
    /// OkMessages hold the summary text.
    /// </summary>
    [ObservableProperty] private bool _showSummary;
    [ObservableProperty] private string _errorMessages = null!;
    [ObservableProperty] private string _okMessages = null!;

    /// <summary>
    /// Builds a preset schema for each settings section from the wizard choices and from sections
    /// built earlier.
    /// </summary>
    private readonly IPresetSetupAgent _presetSetup;
    /// <summary>
    /// Holds one sender per settings section. The stages attach handlers to these shared instances
    /// and detach them before moving on, so a later save does not find old handlers still attached.
    /// </summary>
    private readonly IAsyncTxManager _asyncTxManager;
    /// <summary>
    /// Polls Setup while the page is shown, until system setup data has been collected.
    /// </summary>
    private readonly ITimer _timer;

    /// <summary>
    /// These flags decide whether stages 15, 16, 17 and 14 send or skip. Stage0 recomputes all of
    /// them from the wizard choices, and each is false unless FactorySteps is chosen.
    /// </summary>
    private bool _requireFactoryPrelim;
    private bool _requireMqttProp;
    private bool _requireMqttProvision;
    private bool _requireMqttTiming;
    /// <summary>
    /// SetError sets this when any stage or sub-task fails; StageFinalOk uses it to choose between
    /// the error and saved messages.
    /// </summary>
    private bool _hasErrors;
    [ObservableProperty] private double _progressValue;
    /// <summary>
    /// Stages use their numbers 1 to 18 as progress values, and StageFinalOk sets the value to this
    /// maximum, so 19 marks completion one step past the last stage.
    /// </summary>
    [ObservableProperty] private double _progressMaxValue = 19.0;
    [ObservableProperty] private WizardStepType _selectedTab;
    [ObservableProperty] private bool _showAdvancedOptions;

    public SetupWizardPageViewModel(
        BaseServices baseServices,
        MenuViewViewModel menuViewViewModel, 
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IAppDialogService appDialogService,
        IDeviceManager deviceManager,
        IPresetSetupAgent presetSetupAgent,
        IAsyncTxManager asyncTxManager,
        ITimer timer) :

        base(baseServices, menuViewViewModel, statusIconsViewModel, 
            MenuSubItemType.SetupWizard, menuNavigationService)
    {
        // Only stores the services and sets the timer interval to 1000; the timer is not started
        // until OnNavigatedTo.
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _presetSetup = presetSetupAgent;
        _asyncTxManager = asyncTxManager;
        _timer = timer;
        _timer.SetInterval(1000);
    }

    /// <summary>
    /// Shortcut to the shared data cache that holds the setup collected from the device.
    /// </summary>
    private IDataCache Data => AppContextManager.DataCache;

    /// <summary>
    /// Selects a wizard tab; Stage0 also forces StageFinal so that the progress view is shown while
    /// sending.
    /// </summary>
    [RelayCommand]
    private void SwitchTab(WizardStepType tab)
    {
        SelectedTab = tab;
    }

    [RelayCommand]
    private void ToggleOverride(string type)
    {
        switch (type)
        {
            case "Owner":
                SetupWizard.OwnerOverride = !SetupWizard.OwnerOverride;
                break;

            case "SystemId":
                SetupWizard.SystemIdOverride = !SetupWizard.SystemIdOverride;
                break;

            case "CloudKey":
                SetupWizard.CloudKeyOverride = !SetupWizard.CloudKeyOverride;
                break;
        }
    }

    protected override async Task AdvancedEdit()
    {
        // Advanced options are unlocked only by a factory PIN check; once they are shown, this
        // method does nothing.
        if (ShowAdvancedOptions == false)
        {
            await _appDialogService.DisplayPinCodeAsync().ContinueWith(task =>
            {
                InvokeOnMainThread(() =>
                {
                    // A missing or faulted dialog result leaves ShowAdvancedOptions unchanged.
                    if (task != null && task.IsFaulted == false && task.Result != null)
                    {
                        try
                        {
                            var value = task.Result.Parameters.GetValue<string>("Value");
                            // The PIN text is converted to decimal before the factory check, so
                            // non-numeric input throws; the catch reports it through ShowResult.
                            var isFactory = AppContextManager.DataAgent.Authorisation.VerifyFactory(Convert.ToDecimal(value));
                            ShowAdvancedOptions = isFactory;
                        }
                        catch (Exception exception)
                        {
                            ShowResult(exception.Message, ResultType.Error);
                            Console.WriteLine(exception);
                        }
                    }
                });
            });
        }
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        // Wires up device updates and the polling timer, and loads the current device when none is
        // selected yet.
        base.OnNavigatedTo(parameters);
        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        _timer.Tick += TimerOnTick;
        IsEdit = true;

        // Runs only on first entry: the device is read by the current device's id, and Setup maps
        // it at once rather than waiting for a tick.
        if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
        {
            var dbDevice = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
            AppContextManager.SetMqttSetupCurrentDevice();
            SelectedDevice = dbDevice;
            Setup();
        }

        // The timer starts after the optional load, and its ticks keep calling Setup until Setup
        // itself stops the timer.
        _timer.Start();
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Undoes every subscription made in OnNavigatedTo and clears SelectedDevice, so the next
        // visit loads the device again.
        base.OnNavigatedFrom(parameters);
        _timer.Stop();
        SelectedDevice = null;
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _timer.Tick -= TimerOnTick;
    }

    private void OnDeviceDataUpdated(object? sender, DeviceEntity e)
    {
        // Keeps SelectedDevice current; Setup maps nothing while it is null.
        SelectedDevice = e;
    }

    private void TimerOnTick(object? sender, EventArgs e)
    {
        // Setup writes bound properties, so the tick routes it through InvokeOnMainThread.
        InvokeOnMainThread(Setup);
    }

    protected override void Setup()
    {
        // Maps the data cache into SetupWizard and shows the factory section only under factory
        // authorisation.
        base.Setup();
        if (SelectedDevice != null)
        {
            // The MQTT tab is shown only when the supervisor firmware model is WatchMonLocalPlus.
            bool showMqttTab = AppContextManager.ConnectionStats.SupervisorFwModel == SupervisorModels.WatchMonLocalPlus;
            // Map reads the shared data cache, not SelectedDevice; the device only has to be
            // non-null.
            SetupWizard.Map(Data, showMqttTab);
            bool isFactoryAuth = AppContextManager.DataAgent.Authorisation.IsFactoryAuth;
            SetupWizard.ShowFactory = isFactoryAuth;

            // Once the system setup has a collection time, the data is present and polling stops;
            // until then, every tick maps the data again.
            if (Data.SystemSetup.CollectRxTime != DateTime.MinValue)
            {
                _timer.Stop();
            }
        }
    }

    protected override void Default()
    {
        // Default uses the parameterless cell group preset, unlike Stage0DefaultCellGroup, which
        // passes the wizard's battery, cell monitor, node and cell count values.
        var cellGroup = _presetSetup.HardwareCellGroup();
        bool showMqttTab = AppContextManager.ConnectionStats.SupervisorFwModel == SupervisorModels.WatchMonLocalPlus;
        SetupWizard.Default(cellGroup, showMqttTab);
        ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Info, false);
    }

    protected override void ShowNumpad(NumPadListType type)
    {
        // Opens a numpad seeded with the current value for the field type and writes the entered
        // number back.
        InvokeOnMainThread(async () =>
        {
            var numpadParams = new NumpadParams(type)
            {
                Value = SetupWizard.GetSetupModel(type)
            };

            var result = await _appDialogService.DisplayNumpadAsync(EnumHelper.GetDescription(type), numpadParams);
            if (result != null)
            {
                // The returned text is parsed with the invariant culture, so "12.5" gives 12.5
                // whatever the device locale. A null result, as from a cancelled dialog, leaves
                // the value unchanged.
                var value = decimal.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);
                SetupWizard.SetValue(type, value);
            }
        });
    }

    protected override void OpenPicker(PickerListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // Offers the option names of the picker type and stores the chosen string; a null
            // result changes nothing.
            string[] values = type.GetValues();
            
            var result = await _appDialogService.DisplayPickerDialogAsync(EnumHelper.GetDescription(type), values);
            if (result != null)
            {
                var value = result.Parameters.GetValue<string>("Value");
                SetupWizard.SetValue(type, value);
            }
        });
    }

    protected override async Task Save()
    {
        // The button is disabled first so that a second chain cannot start while one runs. Within
        // Save, it is re-enabled only when the PIN dialog returns nothing usable.
        CanSave = false;
        _sbError.Clear();
        _sbOk.Clear();
        _hasErrors = false;
        ShowSummary = false;

        // Starts the save: after validation and authorisation, and a PIN prompt when one is
        // required, SendSetup starts the stage chain.
        if (Validate())
        {
            AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
            if (AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
            {
                await _appDialogService.DisplayPinCodeAsync().ContinueWith(task =>
                {
                    InvokeOnMainThread(() =>
                    {
                        if (task != null && task.IsFaulted == false && task.Result != null)
                        {
                            try
                            {
                                var value = task.Result.Parameters.GetValue<string>("Value");
                                // The PIN goes to TransmitModifyAuth first; if that throws,
                                // SendSetup is not reached and the message is shown as an error.
                                AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(value);
                                SendSetup();
                            }
                            catch (Exception exception)
                            {
                                ShowResult(exception.Message, ResultType.Error);
                                Console.WriteLine(exception);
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
                // Without a verification dialog, the chain starts directly from this call.
                SendSetup();
            }
        }
    }

    private bool Validate()
    {
        // Rejects wizard choices the presets cannot build from: a custom battery type, a custom
        // cell monitor type, and a shunt type whose integer value is 255, which the message
        // reports as custom. Each check throws, so the single catch shows the message and returns
        // false.
        try
        {
            if (SetupWizard.BattTypeID == BattTypes.Custom)
            {
                throw new Exception("Custom for BatteryType cannot be processed by the Wizard");
            }

            if (SetupWizard.CellMonTypeID == CellMonTypes.Custom)
            {
                throw new Exception("Custom for CellmonType cannot be processed by the Wizard");
            }

            if ((int)SetupWizard.ShuntTypeID == 255)
            {
                throw new Exception("Custom for ShuntType cannot be processed by the Wizard");
            }

            return true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            return false;
        }
    }

    private void SendSetup()
    {
        ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Info);

        // Sending needs verified tech authorisation; without it, the not-in-setup-mode error is
        // shown and nothing is sent.
        if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
        {
            Stage0();
            return;
        }

        ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
    }

    private void Stage0()
    {
        // Builds every cached section and then starts the send chain. The broker scheduler is
        // paused here and resumed only in StageFinalOk, which the chain reaches after stage 18.
        SelectedTab = WizardStepType.StageFinal;
        AppContextManager.BrokerScheduler.Pause();

        // Order matters. CommsCh and MqttProp read _cache.System, and Critical and Charge read
        // CellGroup and Shunt. Discharge reads Charge and the CAN bus mode, Remote reads Critical,
        // Charge and Discharge, and MqttProvision reads the cloud key that MqttProp set.
        Stage0CloneSystemSetup();
        Stage0DefaultCellGroup();
        Stage0DefaultShunt();
        Stage0CloneExpansion();
        Stage0DefaultCommsCh();
        Stage0DefaultTimeSync();
        Stage0DefaultMqttProp();
        Stage0DefaultMqttProvision();
        Stage0DefaultMqttTiming();
        Stage0DefaultControlCritical();
        Stage0DefaultControlCharge();
        Stage0DefaultControlDischarge();
        Stage0DefaultControlThermal();
        Stage0DefaultControlRemote();
        stage0_default_ControlSocLimit();
        Stage0DefaultControlScheduler();

        Stage1();
    }

    private void Stage1()
    {
        // Stage 1 sends the cloned system setup when UpdateSystemSetup is set and otherwise moves
        // straight to stage 2. Handlers are attached before BeginSend so that a reply raised
        // during the send still reaches them.
        RefreshProgressive(1.0, _noteStage1);
        try
        {
            if (SetupWizard.UpdateSystemSetup)
            {
                var sender = _asyncTxManager.SystemSetup;
                sender.ErrorTimeout += Stage1OnErrorTimeout;
                sender.SavedOk += Stage1OnSavedOk;
                sender.BeginSend(_cache.System);
            }
            else
            {
                Stage2();
            }
        }
        catch (Exception e)
        {
            // A synchronous failure is recorded as a stage error, and the unsubscribe step still
            // advances the chain, so one failing section does not stop the remaining stages.
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage1);
            Stage1Unsubscribe();
        }
    }

    private void Stage1OnSavedOk(object? sender, EventArgs e)
    {
        // Success and timeout both end in Stage1Unsubscribe; they differ only in which summary
        // buffer gets the line.
        SetOk(_noteStage1);
        Stage1Unsubscribe();
    }

    private void Stage1OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage1);
        Stage1Unsubscribe();
    }

    private void Stage1Unsubscribe()
    {
        // Detaches this stage's handlers from the shared sender and then calls the next stage;
        // every exit path of stage 1 goes through here.
        var sender = _asyncTxManager.SystemSetup;
        sender.ErrorTimeout -= Stage1OnErrorTimeout;
        sender.SavedOk -= Stage1OnSavedOk;
        Stage2();
    }

    private void Stage2()
    {
        // Stage 2 sends the cell group built from the preset for the chosen battery and cell
        // monitor types, gated by UpdateCellGroup.
        RefreshProgressive(2.0, _noteStage2);
        try
        {
            if (SetupWizard.UpdateCellGroup)
            {
                var sender = _asyncTxManager.CellMonHardwareSetup;
                sender.ErrorTimeout += Stage2OnErrorTimeout;
                sender.SavedOk += Stage2OnSavedOk;
                // The cached settings hold the Settings.Types form; the sender takes the Data.Schema one.
                var setup = new Garlelio.Core.ToolkitBase.Data.Schema.CellGroupSetupSchema();
                setup.Copy(_cache.CellGroup);
                sender.BeginSend(setup);
            }
            else
            {
                Stage3();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage2);
            Stage2Unsubscribe();
        }
    }

    private void Stage2OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage2);
        Stage2Unsubscribe();
    }

    private void Stage2OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage2);
        Stage2Unsubscribe();
    }
    
    private void Stage2Unsubscribe()
    {
        // Detaches stage 2 before stage 3 starts, so a later event from this sender cannot
        // re-enter the chain.
        var sender = _asyncTxManager.CellMonHardwareSetup;
        sender.ErrorTimeout -= Stage2OnErrorTimeout;
        sender.SavedOk -= Stage2OnSavedOk;
        Stage3();
    }

    private void Stage3()
    {
        // Stage 3 sends the shunt preset, gated by UpdateShuntSetup.
        RefreshProgressive(3.0, _noteStage3);
        try
        {
            if (SetupWizard.UpdateShuntSetup)
            {
                var sender = _asyncTxManager.ShuntSetup;
                sender.ErrorTimeout += Stage3OnErrorTimeout;
                sender.SavedOk += Stage3OnSavedOk;
                sender.BeginSend(_cache.Shunt);
            }
            else
            {
                Stage4();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage3);
            Stage3Unsubscribe();
        }
    }

    private void Stage3OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage3);
        Stage3Unsubscribe();
    }

    private void Stage3OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage3);
        Stage3Unsubscribe();
    }
    
    private void Stage3Unsubscribe()
    {
        var sender = _asyncTxManager.ShuntSetup;
        sender.ErrorTimeout -= Stage3OnErrorTimeout;
        sender.SavedOk -= Stage3OnSavedOk;
        Stage4();
    }

    private void Stage4()
    {
        // Stage 4 sends the expansion setup cloned unchanged from the device data, gated by
        // UpdateExpansion.
        RefreshProgressive(4.0, _noteStage4);
        try
        {
            if (SetupWizard.UpdateExpansion)
            {
                var sender = _asyncTxManager.ExpansionSetup;
                sender.ErrorTimeout += Stage4OnErrorTimeout;
                sender.SavedOk += Stage4OnSavedOk;
                sender.BeginSend(_cache.Expansion);
            }
            else
            {
                Stage5();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage4);
            Stage4Unsubscribe();
        }
    }

    private void Stage4OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage4);
        Stage4Unsubscribe();
    }

    private void Stage4OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage4);
        Stage4Unsubscribe();
    }
    
    private void Stage4Unsubscribe()
    {
        var sender = _asyncTxManager.ExpansionSetup;
        sender.ErrorTimeout -= Stage4OnErrorTimeout;
        sender.SavedOk -= Stage4OnSavedOk;
        Stage5();
    }

    private void Stage5()
    {
        // Stage 5 sends the comms channel section through the IntegrationSetup sender, gated by
        // UpdateIntegration.
        RefreshProgressive(5.0, _noteStage5);
        try
        {
            if (SetupWizard.UpdateIntegration)
            {
                var sender = _asyncTxManager.IntegrationSetup;
                sender.ErrorTimeout += Stage5OnErrorTimeout;
                sender.SavedOk += Stage5OnSavedOk;
                // The cached settings hold the Settings.Types form; the sender takes the Data.Schema one.
                var setup = new Garlelio.Core.ToolkitBase.Data.Schema.CommsChSetupSchema();
                setup.Copy(_cache.CommsCh);
                sender.BeginSend(setup);
            }
            else
            {
                Stage6();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage5);
            Stage5Unsubscribe();
        }
    }

    private void Stage5OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage5);
        Stage5Unsubscribe();
    }

    private void Stage5OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage5);
        Stage5Unsubscribe();
    }
    
    private void Stage5Unsubscribe()
    {
        var sender = _asyncTxManager.IntegrationSetup;
        sender.ErrorTimeout -= Stage5OnErrorTimeout;
        sender.SavedOk -= Stage5OnSavedOk;
        Stage6();
    }

    private void Stage6()
    {
        // Stage 6 sends the critical control preset, which Stage0 derives from the cell group and
        // shunt.
        RefreshProgressive(6.0, _noteStage6);
        try
        {
            if (SetupWizard.UpdateCriticalControl)
            {
                var sender = _asyncTxManager.CriticalSetup;
                sender.ErrorTimeout += Stage6OnErrorTimeout;
                sender.SavedOk += Stage6OnSavedOk;
                sender.BeginSend(_cache.Critical);
            }
            else
            {
                Stage7();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage6);
            Stage6Unsubscribe();
        }
    }

    private void Stage6OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage6);
        Stage6Unsubscribe();
    }

    private void Stage6OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage6);
        Stage6Unsubscribe();
    }
    
    private void Stage6Unsubscribe()
    {
        var sender = _asyncTxManager.CriticalSetup;
        sender.ErrorTimeout -= Stage6OnErrorTimeout;
        sender.SavedOk -= Stage6OnSavedOk;
        Stage7();
    }

    private void Stage7()
    {
        // Stage 7 sends the charge control preset, converted to the schema type, gated by
        // UpdateChargeControl.
        RefreshProgressive(7.0, _noteStage7);
        try
        {
            if (SetupWizard.UpdateChargeControl)
            {
                var sender = _asyncTxManager.ControlChargeSetup;
                sender.ErrorTimeout += Stage7OnErrorTimeout;
                sender.SavedOk += Stage7OnSavedOk;
                // The cached settings hold the Settings.Types form; the sender takes the Data.Schema one.
                var setup = new Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema();
                setup.Copy(_cache.Charge);
                sender.BeginSend(setup);
            }
            else
            {
                Stage8();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage7);
            Stage7Unsubscribe();
        }
    }

    private void Stage7OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage7);
        Stage7Unsubscribe();
    }

    private void Stage7OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage7);
        Stage7Unsubscribe();
    }
    
    private void Stage7Unsubscribe()
    {
        var sender = _asyncTxManager.ControlChargeSetup;
        sender.ErrorTimeout -= Stage7OnErrorTimeout;
        sender.SavedOk -= Stage7OnSavedOk;
        Stage8();
    }

    private void Stage8()
    {
        // Stage 8 sends the discharge preset, which Stage0 derives from the cell group, shunt,
        // charge section and CAN bus mode.
        RefreshProgressive(8.0, _noteStage8);
        try
        {
            if (SetupWizard.UpdateDischargeControl)
            {
                var sender = _asyncTxManager.ControlDischargeSetup;
                sender.ErrorTimeout += Stage8OnErrorTimeout;
                sender.SavedOk += Stage8OnSavedOk;
                sender.BeginSend(_cache.Discharge);
            }
            else
            {
                Stage9();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage8);
            Stage8Unsubscribe();
        }
    }

    private void Stage8OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage8);
        Stage8Unsubscribe();
    }

    private void Stage8OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage8);
        Stage8Unsubscribe();
    }
    
    private void Stage8Unsubscribe()
    {
        var sender = _asyncTxManager.ControlDischargeSetup;
        sender.ErrorTimeout -= Stage8OnErrorTimeout;
        sender.SavedOk -= Stage8OnSavedOk;
        Stage9();
    }

    private void Stage9()
    {
        // Stage 9 sends the thermal control preset, gated by UpdateThermalControl.
        RefreshProgressive(9.0, _noteStage9);
        try
        {
            if (SetupWizard.UpdateThermalControl)
            {
                var sender = _asyncTxManager.ControlThermalSetup;
                sender.ErrorTimeout += Stage9OnErrorTimeout;
                sender.SavedOk += Stage9OnSavedOk;
                sender.BeginSend(_cache.Thermal);
            }
            else
            {
                Stage10();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage9);
            Stage9Unsubscribe();
        }
    }

    private void Stage9OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage9);
        Stage9Unsubscribe();
    }

    private void Stage9OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage9);
        Stage9Unsubscribe();
    }
    
    private void Stage9Unsubscribe()
    {
        var sender = _asyncTxManager.ControlThermalSetup;
        sender.ErrorTimeout -= Stage9OnErrorTimeout;
        sender.SavedOk -= Stage9OnSavedOk;
        Stage10();
    }

    private void Stage10()
    {
        // Stage 10 sends the remote section through RemoteCommsSetup, gated by
        // UpdateRemoteControl.
        RefreshProgressive(10.0, _noteStage10);
        try
        {
            if (SetupWizard.UpdateRemoteControl)
            {
                var sender = _asyncTxManager.RemoteCommsSetup;
                sender.ErrorTimeout += Stage10OnErrorTimeout;
                sender.SavedOk += Stage10OnSavedOk;
                sender.BeginSend(_cache.Remote);
            }
            else
            {
                Stage11();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage10);
            Stage10Unsubscribe();
        }
    }

    private void Stage10OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage10);
        Stage10Unsubscribe();
    }

    private void Stage10OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage10);
        Stage10Unsubscribe();
    }
    
    private void Stage10Unsubscribe()
    {
        var sender = _asyncTxManager.RemoteCommsSetup;
        sender.ErrorTimeout -= Stage10OnErrorTimeout;
        sender.SavedOk -= Stage10OnSavedOk;
        Stage11();
    }

    private void Stage11()
    {
        // Stage 11 sends the SoC limit preset, gated by UpdateSocLimit.
        RefreshProgressive(11.0, _noteStage11);
        try
        {
            if (SetupWizard.UpdateSocLimit)
            {
                var sender = _asyncTxManager.ControlSoCLimitSetup;
                sender.ErrorTimeout += Stage11OnErrorTimeout;
                sender.SavedOk += Stage11OnSavedOk;
                sender.BeginSend(_cache.SocLimit);
            }
            else
            {
                Stage12();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage11);
            Stage11Unsubscribe();
        }
    }

    private void Stage11OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage11);
        Stage11Unsubscribe();
    }

    private void Stage11OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage11);
        Stage11Unsubscribe();
    }
    
    private void Stage11Unsubscribe()
    {
        var sender = _asyncTxManager.ControlSoCLimitSetup;
        sender.ErrorTimeout -= Stage11OnErrorTimeout;
        sender.SavedOk -= Stage11OnSavedOk;
        Stage12();
    }

    private void Stage12()
    {
        // Stage 12 sends the scheduler preset, gated by UpdateScheduler.
        RefreshProgressive(12.0, _noteStage12);
        try
        {
            if (SetupWizard.UpdateScheduler)
            {
                var sender = _asyncTxManager.ControlSchedulerSetup;
                sender.ErrorTimeout += Stage12OnErrorTimeout;
                sender.SavedOk += Stage12OnSavedOk;
                sender.BeginSend(_cache.Scheduler);
            }
            else
            {
                Stage13();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage12);
            Stage12Unsubscribe();
        }
    }

    private void Stage12OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage12);
        Stage12Unsubscribe();
    }

    private void Stage12OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage12);
        Stage12Unsubscribe();
    }
    
    private void Stage12Unsubscribe()
    {
        var sender = _asyncTxManager.ControlSchedulerSetup;
        sender.ErrorTimeout -= Stage12OnErrorTimeout;
        sender.SavedOk -= Stage12OnSavedOk;
        Stage13();
    }

    private void Stage13()
    {
        // Stage 13 sends the time sync preset, gated by UpdateTimeSync.
        RefreshProgressive(13.0, _noteStage13);
        try
        {
            if (SetupWizard.UpdateTimeSync)
            {
                var sender = _asyncTxManager.TimeSyncSetup;
                sender.ErrorTimeout += Stage13OnErrorTimeout;
                sender.SavedOk += Stage13OnSavedOk;
                sender.BeginSend(_cache.TimeSync);
            }
            else
            {
                Stage14();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage13);
            Stage13Unsubscribe();
        }
    }

    private void Stage13OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage13);
        Stage13Unsubscribe();
    }

    private void Stage13OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage13);
        Stage13Unsubscribe();
    }
    
    private void Stage13Unsubscribe()
    {
        var sender = _asyncTxManager.TimeSyncSetup;
        sender.ErrorTimeout -= Stage13OnErrorTimeout;
        sender.SavedOk -= Stage13OnSavedOk;
        Stage14();
    }

    private void Stage14()
    {
        // Stage 14 is gated by _requireMqttTiming instead of a SetupWizard flag, so it sends only
        // when MqttTiming and FactorySteps were both chosen when Stage0 ran.
        RefreshProgressive(14.0, _noteStage14);
        try
        {
            if (_requireMqttTiming)
            {
                var sender = _asyncTxManager.MqttTimingSetup;
                sender.ErrorTimeout += Stage14OnErrorTimeout;
                sender.SavedOk += Stage14OnSavedOk;
                sender.BeginSend(_cache.MqttTiming);
            } 
            else
            {
                Stage15();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage14);
            Stage14Unsubscribe();
        }
    }

    private void Stage14OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage14);
        Stage14Unsubscribe();
    }

    private void Stage14OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage14);
        Stage14Unsubscribe();
    }
    
    private void Stage14Unsubscribe()
    {
        var sender = _asyncTxManager.MqttTimingSetup;
        sender.ErrorTimeout -= Stage14OnErrorTimeout;
        sender.SavedOk -= Stage14OnSavedOk;
        Stage15();
    }

    private void Stage15()
    {
        // Stage 15 sends the preliminary factory schema whenever FactorySteps was chosen. Unlike
        // stages 1 to 14, it also listens for progress and per-sub-task results, which go into the
        // summary as they arrive.
        RefreshProgressive(15.0, _noteStage15);
        try
        {
            if (_requireFactoryPrelim)
            {
                var sender = _asyncTxManager.WizardPrelimSetup;
                sender.ProgressTask += Stage15OnProgressTask;
                sender.ErrorTimeout += Stage15OnErrorTimeout;
                sender.SavedOk += Stage15OnSavedOk;
                sender.SubTaskSuccess += Stage15OnSubTaskSuccess;
                sender.SubTaskError += Stage15OnSubTaskError;
                sender.BeginSend(_factoryPrelim);
            }
            else
            {
                Stage16();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage15);
            Stage15Unsubscribe();
        }
    }

    private void Stage15OnSubTaskError(object? sender, EventArgs e)
    {
        // Reads the step number and message from the shared sender, so step 2 with message M
        // becomes the error line "15.2 M".
        var item = _asyncTxManager.WizardPrelimSetup;
        SetError($"15.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage15OnSubTaskSuccess(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.WizardPrelimSetup;
        SetOk($"15.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage15OnProgressTask(object? sender, EventArgs e)
    {
        // Keeps the progress bar at 15 while replacing the status text with the sender's current
        // message.
        var item = _asyncTxManager.WizardPrelimSetup;
        RefreshProgressive(15.0, item.StatusMessage);
    }

    private void Stage15OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage15);
        Stage15Unsubscribe();
    }

    private void Stage15OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage15);
        Stage15Unsubscribe();
    }
    
    private void Stage15Unsubscribe()
    {
        // Detaches all five stage 15 handlers, including the sub-task ones, before moving on.
        var sender = _asyncTxManager.WizardPrelimSetup;
        sender.ProgressTask -= Stage15OnProgressTask;
        sender.ErrorTimeout -= Stage15OnErrorTimeout;
        sender.SavedOk -= Stage15OnSavedOk;
        sender.SubTaskSuccess -= Stage15OnSubTaskSuccess;
        sender.SubTaskError -= Stage15OnSubTaskError;
        Stage16();
    }

    private void Stage16()
    {
        // Stage 16 sends the MQTT properties filled from PresetCustom when MqttProp and
        // FactorySteps were both chosen.
        RefreshProgressive(16.0, _noteStage16);
        try
        {
            if (_requireMqttProp)
            {
                var sender = _asyncTxManager.MqttPropSetup;
                sender.ProgressTask += Stage16OnProgressTask;
                sender.ErrorTimeout += Stage16OnErrorTimeout;
                sender.SavedOk += Stage16OnSavedOk;
                sender.SubTaskSuccess += Stage16OnSubTaskSuccess;
                sender.SubTaskError += Stage16OnSubTaskError;
                sender.BeginSend(_cache.MqttProp);
            }
            else
            {
                Stage17();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage16);
            Stage16Unsubscribe();
        }
    }

    private void Stage16OnSubTaskError(object? sender, EventArgs e)
    {
        // Sub-task errors also set _hasErrors, so one failed sub-step turns the final message into
        // the error text even if the stage later reports SavedOk.
        var item = _asyncTxManager.MqttPropSetup;
        SetError($"16.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage16OnSubTaskSuccess(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.MqttPropSetup;
        SetOk($"16.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage16OnProgressTask(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.MqttPropSetup;
        RefreshProgressive(16.0, item.StatusMessage);
    }

    private void Stage16OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage16);
        Stage16Unsubscribe();
    }

    private void Stage16OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage16);
        Stage16Unsubscribe();
    }
    
    private void Stage16Unsubscribe()
    {
        var sender = _asyncTxManager.MqttPropSetup;
        sender.ProgressTask -= Stage16OnProgressTask;
        sender.ErrorTimeout -= Stage16OnErrorTimeout;
        sender.SavedOk -= Stage16OnSavedOk;
        sender.SubTaskSuccess -= Stage16OnSubTaskSuccess;
        sender.SubTaskError -= Stage16OnSubTaskError;
        Stage17();
    }

    private void Stage17()
    {
        // Stage 17 sends the provisioning options when MqttProvision and FactorySteps were both
        // chosen.
        RefreshProgressive(17.0, _noteStage17);
        try
        {
            if (_requireMqttProvision)
            {
                var sender = _asyncTxManager.MqttProvisionSetup;
                sender.ProgressTask += Stage17OnProgressTask;
                sender.ErrorTimeout += Stage17OnErrorTimeout;
                sender.SavedOk += Stage17OnSavedOk;
                sender.SubTaskSuccess += Stage17OnSubTaskSuccess;
                sender.SubTaskError += Stage17OnSubTaskError;
                // Sends _factoryMqttProvision rather than a cached section; Stage0 copied its
                // CloudKey from _cache.MqttProp.
                sender.BeginSend(_factoryMqttProvision);
            }
            else
            {
                Stage18();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage17);
            Stage17Unsubscribe();
        }
    }

    private void Stage17OnSubTaskError(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.MqttProvisionSetup;
        SetError($"17.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage17OnSubTaskSuccess(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.MqttProvisionSetup;
        SetOk($"17.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage17OnProgressTask(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.MqttProvisionSetup;
        RefreshProgressive(17.0, item.StatusMessage);
    }

    private void Stage17OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage17);
        Stage17Unsubscribe();
    }

    private void Stage17OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage17);
        Stage17Unsubscribe();
    }
    
    private void Stage17Unsubscribe()
    {
        var sender = _asyncTxManager.MqttProvisionSetup;
        sender.ProgressTask -= Stage17OnProgressTask;
        sender.ErrorTimeout -= Stage17OnErrorTimeout;
        sender.SavedOk -= Stage17OnSavedOk;
        sender.SubTaskSuccess -= Stage17OnSubTaskSuccess;
        sender.SubTaskError -= Stage17OnSubTaskError;
        Stage18();
    }

    private void Stage18()
    {
        // Stage 18 has no skip branch and always sends the closing schema. A save that reaches it
        // ends in StageFinalOk once the sender raises SavedOk or ErrorTimeout, or after a
        // synchronous failure.
        RefreshProgressive(18.0, _noteStage18);
        try
        {
            var sender = _asyncTxManager.WizardAfterSetup;
            sender.ProgressTask += Stage18OnProgressTask;
            sender.ErrorTimeout += Stage18OnErrorTimeout;
            sender.SavedOk += Stage18OnSavedOk;
            sender.SubTaskSuccess += Stage18OnSubTaskSuccess;
            sender.SubTaskError += Stage18OnSubTaskError;
            sender.BeginSend(_wizardAfter);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            ShowResult(e.Message, ResultType.Error);
            SetError(_noteStage18);
            Stage18Unsubscribe();
        }
    }

    private void Stage18OnSubTaskError(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.WizardAfterSetup;
        SetError($"18.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage18OnSubTaskSuccess(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.WizardAfterSetup;
        SetOk($"18.{item.Step} {item.SubTaskMessage}");
    }

    private void Stage18OnProgressTask(object? sender, EventArgs e)
    {
        var item = _asyncTxManager.WizardAfterSetup;
        RefreshProgressive(18.0, item.StatusMessage);
    }

    private void Stage18OnSavedOk(object? sender, EventArgs e)
    {
        SetOk(_noteStage18);
        Stage18Unsubscribe();
    }

    private void Stage18OnErrorTimeout(object? sender, EventArgs e)
    {
        SetError(_noteStage18);
        Stage18Unsubscribe();
    }
    
    private void Stage18Unsubscribe()
    {
        // Unlike the other unsubscribe methods, this one ends the chain by calling StageFinalOk.
        var sender = _asyncTxManager.WizardAfterSetup;
        sender.ProgressTask -= Stage18OnProgressTask;
        sender.ErrorTimeout -= Stage18OnErrorTimeout;
        sender.SavedOk -= Stage18OnSavedOk;
        sender.SubTaskSuccess -= Stage18OnSubTaskSuccess;
        sender.SubTaskError -= Stage18OnSubTaskError;
        StageFinalOk();
    }

    private void StageFinalOk()
    {
        // Resumes the scheduler paused in Stage0 and reports the whole run. The message depends
        // only on _hasErrors, so any stage or sub-task error shows the error timeout text.
        AppContextManager.BrokerScheduler.Resume();

        if (_hasErrors)
        {
            ShowResult(
                message: AppResources.Lbl_MessageConfigErrorTimeout, 
                resultType: ResultType.Error);
            
            // Sets the bar to ProgressMaxValue, 19 by default, one past stage 18's value.
            RefreshProgressive(ProgressMaxValue, AppResources.Lbl_MessageConfigErrorTimeout);
        }
        else
        {
            ShowResult(AppResources.Lbl_MessageConfigSavedOk);
            RefreshProgressive(ProgressMaxValue, AppResources.Lbl_MessageConfigSavedOk);
        }

        InvokeOnMainThread(() =>
        {
            // The summary text is copied from the buffers on the main thread, and ShowSummary is
            // set last so that the view sees both strings filled.
            OkMessages = _sbOk.ToString();
            ErrorMessages = _sbError.ToString();
            ShowSummary = true;
        });
    }

    private void Stage0CloneSystemSetup()
    {
        // Starts from the device's current system setup; later Stage0 steps read the serial
        // number, system ID and ShowMqtt from this copy.
        _cache.System.Copy(Data.SystemSetup);
    }

    private void Stage0DefaultCellGroup()
    {
        // The cell group preset uses the wizard's battery type, cell monitor type, last node ID
        // and nominal cells in series; Validate has already rejected the custom types.
        var schema = _presetSetup.HardwareCellGroup(
            battType: SetupWizard.BattTypeID,
            cellMonType: SetupWizard.CellMonTypeID,
            lastNodeID: SetupWizard.LastNodeID,
            nomCount: SetupWizard.NomCellsInSeries);

        _cache.CellGroup.Copy(schema);
    }

    private void Stage0DefaultShunt()
    {
        // Multiplies the wizard capacity by 1000 before calling the preset, so a capacity of 100
        // is passed as 100000.
        decimal capacityInMillis = SetupWizard.NomCapacity_mAh * 1000.0M;
        
        var schema = _presetSetup.HardwareShunt(
            shuntType: SetupWizard.ShuntTypeID, 
            nomCapacity_mAh: capacityInMillis);
        
        _cache.Shunt.Copy(schema);
    }

    private void Stage0CloneExpansion()
    {
        // Expansion settings get no preset; the collected section is reused as it is.
        _cache.Expansion.Copy(Data.ExpansionSetup);
    }

    private void Stage0DefaultCommsCh()
    {
        if (Data.CommsChSetup.CollectRxTime.UndefinedDate())
        {
            // When UndefinedDate reports the comms channel collection time as undefined, a preset
            // is built from the chosen CAN bus mode and the cached ShowMqtt flag.
            var schema = _presetSetup.HardwareCommsCh(
                canbusMode: SetupWizard.CanbusMode,
                showMqtt: _cache.System.ShowMqtt);
            
            _cache.CommsCh.Copy(schema);
        }
        else
        {
            // When a collected setup exists, it is kept with only CanbusMode replaced, and
            // PresetCanbusModes then adjusts the cache for that mode.
            _cache.CommsCh.Copy(Data.CommsChSetup);
            _cache.CommsCh.CanbusMode = SetupWizard.CanbusMode;
            _presetSetup.PresetCanbusModes(_cache.CommsCh);
        }
    }

    private void Stage0DefaultTimeSync()
    {
        // The time sync preset takes no wizard input.
        var schema = _presetSetup.TimeSync();
        _cache.TimeSync.Copy(schema);
    }

    private void Stage0DefaultMqttTiming()
    {
        // The preset is always built from the MqttTiming choice, but stage 14 sends it only when
        // factory steps are chosen as well.
        var usePredict = SetupWizard.MqttTiming;
        var schema = _presetSetup.MqttTiming(usePredict);
        _cache.MqttTiming.Copy(schema);
        // Property pattern: true only when MqttTiming and FactorySteps are both true.
        _requireMqttTiming = SetupWizard is
            { MqttTiming: true, FactorySteps: true };
    }

    private void Stage0DefaultMqttProp()
    {
        // Builds the local-profile MQTT settings for the cached serial number and copies each
        // connection field into the cached section.
        var custom = AppContextManager.MqttSetupManager.PresetCustom(_cache.System.SerialNo, MqttProfiles.Local);
        var mqtt = _cache.MqttProp;
        mqtt.MqttProfile = custom.MqttProfile;
        mqtt.SecureMethod = custom.SecureMethod;
        mqtt.Port = custom.Port;
        mqtt.Server = custom.Server;
        mqtt.ClientID = custom.ClientID;
        mqtt.User = custom.User;
        mqtt.Password = custom.Password;
        mqtt.PwdCrc16 = custom.PwdCrc16;
        mqtt.CloudKey = custom.CloudKey;

        // Factory runs also store the serial number, cloud key and system ID on the current user,
        // and save the serial number and system ID through the broker. These side effects happen
        // in Stage0, before any stage sends.
        if (SetupWizard.FactorySteps)
        {
            Data.CurrentUser.CopyIds_SerialNo = custom.SerialNo;
            Data.CurrentUser.CopyIds_CloudKey = custom.CloudKey;
            Data.CurrentUser.CopyIds_SystemID = _cache.System.SystemID;

            AppContextManager.Broker.SaveSerialNo(_cache.System.SerialNo);
            AppContextManager.Broker.SaveSystemID(_cache.System.SystemID);
        }

        _requireMqttProp = SetupWizard is
            { MqttProp: true, FactorySteps: true };
    }

    private void Stage0DefaultMqttProvision()
    {
        // Sets the flags for stages 15, 17 and 18 from the wizard. It must run after
        // Stage0DefaultMqttProp because it reads the cloud key that method set.
        _requireMqttProvision = SetupWizard is
            { MqttProvision: true, FactorySteps: true };

        _factoryMqttProvision.CloudKey = _cache.MqttProp.CloudKey;
        _factoryMqttProvision.ForcedReboot = SetupWizard.Reboot;
        _factoryMqttProvision.AddToTeam = SetupWizard.AddToTeam;
        _factoryMqttProvision.IgnoreOwner = SetupWizard.OwnerOverride;
        _factoryMqttProvision.IgnoreSystemID = SetupWizard.SystemIdOverride;
        _factoryMqttProvision.IgnoreCloudKey = SetupWizard.CloudKeyOverride;

        // Stage 15 runs whenever FactorySteps is chosen; no second flag is needed.
        _requireFactoryPrelim = SetupWizard.FactorySteps;

        _factoryPrelim.FactoryPreload = SetupWizard.FactorySteps;
        _factoryPrelim.SetTime = SetupWizard.SetTime;
        _factoryPrelim.WifiJoin = SetupWizard.WifiJoin;

        _wizardAfter.FactoryPreload = SetupWizard.FactorySteps;
        _wizardAfter.WifiForget = SetupWizard.WifiForget;
        _wizardAfter.ReconnectToUsb = SetupWizard.ReturnToUsb;
        _wizardAfter.MqttDisable = SetupWizard.MqttDisable;
    }

    private void Stage0DefaultControlCritical()
    {
        // Critical limits come from the cell group and shunt built earlier in Stage0.
        var schema = _presetSetup.ControlCritical(cellGroup: _cache.CellGroup, shunt: _cache.Shunt);
        _cache.Critical.Copy(schema);
    }

    private void Stage0DefaultControlCharge()
    {
        // The charge preset is built before the discharge and remote presets because both read it.
        var schema = _presetSetup.ControlCharge(cellGroup: _cache.CellGroup, shunt: _cache.Shunt);
        _cache.Charge.Copy(schema);
    }

    private void Stage0DefaultControlDischarge()
    {
        // Reads CanbusMode from the cached comms channel, which Stage0DefaultCommsCh set from the
        // wizard in both of its branches.
        var schema = _presetSetup.ControlDischarge(
            cellGroup: _cache.CellGroup,
            shunt: _cache.Shunt,
            charge: _cache.Charge,
            canbusMode: _cache.CommsCh.CanbusMode);

        _cache.Discharge.Copy(schema);
    }

    private void Stage0DefaultControlThermal()
    {
        var schema = _presetSetup.ControlThermal();
        _cache.Thermal.Copy(schema);
    }

    private void Stage0DefaultControlRemote()
    {
        // Reads four earlier sections plus the CAN bus mode, so it must run after the critical,
        // charge and discharge presets.
        var schema = _presetSetup.ControlRemote(
            canbusMode: _cache.CommsCh.CanbusMode,
            critical: _cache.Critical,
            charge: _cache.Charge,
            dischg: _cache.Discharge,
            cellGroup: _cache.CellGroup);

        _cache.Remote.Copy(schema);
    }

    private void stage0_default_ControlSocLimit()
    {
        // The SoC limit and scheduler presets take no inputs.
        var schema = _presetSetup.ControlSocLimit();
        _cache.SocLimit.Copy(schema);
    }

    private void Stage0DefaultControlScheduler()
    {
        var schema = _presetSetup.ControlScheduler();
        _cache.Scheduler.Copy(schema);
    }

    private void RefreshProgressive(double progressValue, string notation)
    {
        // Moves progress and status updates onto the main thread, so sender callbacks can call it
        // directly.
        InvokeOnMainThread(() =>
        {
            ProgressValue = progressValue;
            Status = notation;
        });
    }

    private void SetError(string stage)
    {
        // Marks the run as failed and adds a line to the error summary; it does not stop the
        // chain.
        _hasErrors = true;
        _sbError.AppendLine(stage);
    }

    private void SetOk(string stage)
    {
        // Adds a line to the OK summary and nothing else.
        _sbOk.AppendLine(stage);
    }    
}
