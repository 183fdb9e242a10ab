/*
 * Drives the system hardware configuration page. It mirrors the device's cached system setup into
 * an editable model and refreshes it once a second while the page is shown, then sends edited
 * values back to the device. Save validates the model and checks authorisation, asking for a PIN
 * when a verification dialog is required, before InitModify pauses the broker scheduler and starts
 * an asynchronous send. The send reports back through the shared SavedOk or ErrorTimeout events.
 * Their handlers request fresh setup info, resume the scheduler and show the outcome. Arriving on
 * the page subscribes device topics, the timer and these events; leaving undoes all but the send
 * events, which Destroy removes.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Garlelio.Localization;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers.Interfaces;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.ViewModels.Configuration
{
    public partial class SystemHardwarePageViewModel : ConfigViewModelBase
    {
        #region Fields

        private readonly IDeviceManager _deviceManager;
        private readonly IAsyncTxManager _asyncTxManager;
        private readonly IWatchMonToolkitSettings _toolkitSetting;
        /// <summary>
        /// Drives the refresh of the model; its Tick handler is attached only while the page is
        /// shown.
        /// </summary>
        private readonly ITimer _timer;
        private readonly IAppDialogService _appDialogService;
        private readonly IPresetSetupAgent _presetSetup;

        #endregion

        #region Ctor

        public SystemHardwarePageViewModel(BaseServices baseServices,
            MenuViewViewModel menuViewViewModel,
            StatusIconsViewModel statusIconsViewModel,
            IDeviceManager deviceManager,
            IAsyncTxManager asyncTxManager,
            IWatchMonToolkitSettings toolkitSetting,
            ITimer timer,
            IPresetSetupAgent presetSetupAgent,
            IAppDialogService appDialogService,
            IMenuNavigationService menuNavigationService)
            : base(
                baseServices,
                menuViewViewModel,
                statusIconsViewModel,
                MenuSubItemType.Status_System,
                menuNavigationService)
        {
            _deviceManager = deviceManager;
            _asyncTxManager = asyncTxManager;
            _toolkitSetting = toolkitSetting;
            _timer = timer;
            _appDialogService = appDialogService;
            _presetSetup = presetSetupAgent;

            // A 1000 ms interval, so Setup re-reads the data cache once per second while the timer
            // runs.
            _timer.SetInterval(1000);
        }

        #endregion

        #region Base Methods

        protected override async Task Save()
        {
            // Saving is turned off before anything else; within this method it is turned back on
            // only when the PIN dialog is cancelled or its task faults.
            CanSave = false;

            if (Validate())
            {
                AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

                // When no verification dialog is needed, the send starts at once without asking
                // for a PIN.
                if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
                {
                    InitModify();
                    return;
                }

                // The continuation runs once the PIN dialog task ends, and its body is sent back
                // to the main thread before it touches the model or the result display.
                await _appDialogService
                    .DisplayPinCodeAsync()
                    .ContinueWith(task =>
                    {
                        InvokeOnMainThread(() =>
                        {
                            // A null result is a cancelled PIN dialog, and a faulted task is
                            // handled the same way: saving is re-enabled and nothing is sent.
                            if (!task.IsFaulted && task.Result != null)
                            {
                                try
                                {
                                    // The entered PIN is sent as the modify authorisation before
                                    // InitModify, and an exception from either one is shown as an
                                    // error result.
                                    var value = task.Result.Parameters.GetValue<string>("Value");
                                    AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(value);
                                    InitModify();
                                }
                                catch (Exception ex)
                                {
                                    ShowResult(ex.Message, ResultType.Error);
                                    Console.WriteLine(ex);
                                }
                            }
                            else CanSave = true;
                        });
                    });
            }
        }

        protected override void Default()
        {
            // Starts from the preset hardware schema for the current system ID, then copies the
            // identity fields back from the current model, so a reset to defaults keeps the
            // system's ID, codes, name and hub.
            var schema = _presetSetup.HardwareSystem(SystemSetup.SystemID);
            schema.SystemID = SystemSetup.SystemID;
            schema.SysCode = SystemSetup.SysCode;
            schema.SysName = SystemSetup.SysName;
            schema.AssetCode = SystemSetup.AssetCode;
            schema.HubID = SystemSetup.HubID;
            SystemSetup.Map(schema, false, false);
            ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Success, false);
        }

        #endregion

        #region Command Methods

        [RelayCommand]
        private void Reboot()
        {
            try
            {
                AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
                AppContextManager.CmdTx.Reboot_Device();
                // Reset only after the reboot command was sent, so a failed send leaves the cached
                // startup time unchanged.
                AppContextManager.DataCache.SystemStatus.StartupTime = DateTime.MinValue;
                ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Info);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ShowResult(ex.Message, ResultType.Error);
            }
        }

        #endregion

        #region Overrides - Device Methods

        protected override void Edit()
        {
            // A SetupRxTime of DateTime.MinValue is treated as no setup collected yet, so editing
            // is refused and an error is shown.
            if (SystemSetup.SetupRxTime == DateTime.MinValue)
            {
                ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
            }
            else base.Edit();
        }
        protected override void ShowNumpad(NumPadListType type)
        {
            // The numpad opens on the main thread with the field's current value; a cancelled
            // dialog returns null and leaves the model unchanged.
            InvokeOnMainThread(async () =>
            {
                // NumberStyles.Integer is passed along for the field, but the reply is still
                // parsed as a decimal before SetValue.
                NumpadParams param = new NumpadParams(type, NumberStyles.Integer)
                {
                    Value = SystemSetup.GetSetupModel(type)
                };

                var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), param);
                if (result != null)
                {
                    var value = result.Parameters.GetValue<string>("Value");
                    // The numpad writes its result in the invariant culture.
                    decimal newValue = decimal.Parse(value, CultureInfo.InvariantCulture);
                    SystemSetup.SetValue(type, newValue);
                }
            });
        }

        /// <summary>
        /// Because this is async void, the device lookup below can finish after navigation returns;
        /// ticks before then find SelectedDevice null, and Setup skips the mapping.
        /// </summary>
        protected override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            _deviceManager.SubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _timer.Tick += TimerOnTick;
            _timer.Start();

            // Removing before adding keeps one subscription each when the page is shown again,
            // since these handlers are detached only in Destroy.
            _asyncTxManager.SystemSetup.SavedOk -= OnSystemSetupSavedOk;
            _asyncTxManager.SystemSetup.SavedOk += OnSystemSetupSavedOk;

            _asyncTxManager.SystemSetup.ErrorTimeout -= OnSystemSetupErrorTimeout;
            _asyncTxManager.SystemSetup.ErrorTimeout += OnSystemSetupErrorTimeout;

            // A device is looked up only when none is selected and the app has a current device;
            // OnNavigatedFrom clears SelectedDevice, so each return to the page reloads it.
            if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
            {
                var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
                AppContextManager.SetMqttSetupCurrentDevice();
                SelectedDevice = device;
                Setup();
            }

            // An empty title is used when no device was selected or found.
            PageTitle = SelectedDevice?.Name ?? "";
        }

        protected override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Stopping the timer and detaching its handler stops refreshes while the page is
            // hidden; the save outcome handlers stay attached.
            _timer.Stop();
            SelectedDevice = null;

            _deviceManager.UnsubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
            _timer.Tick -= TimerOnTick;
        }

        protected override void Destroy()
        {
            // The sender is shared, so a page that is gone no longer answers its outcomes.
            _asyncTxManager.SystemSetup.SavedOk -= OnSystemSetupSavedOk;
            _asyncTxManager.SystemSetup.ErrorTimeout -= OnSystemSetupErrorTimeout;
        }

        #endregion

        #region Private Methods

        private void OnSystemSetupSavedOk(object sender, EventArgs e)
        {
            // Runs when the send succeeds: it asks the device for its system setup again, resumes
            // the scheduler paused in InitModify and leaves both edit modes on the main thread.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSystemSetup);
            AppContextManager.BrokerScheduler.Resume();
            InvokeOnMainThread(() =>
            {
                IsEdit = false;
                IsAdvanceEdit = false;
            });
            ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success);
        }

        private void OnSystemSetupErrorTimeout(object sender, EventArgs e)
        {
            // Does the same refresh and resume as on success, but leaves the edit modes as they
            // are.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoSystemSetup);
            AppContextManager.BrokerScheduler.Resume();
            ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            // Setup runs on the main thread, whatever thread raises the tick.
            InvokeOnMainThread(Setup);
        }

        protected override void Setup()
        {
            base.Setup();
            // The cache is mapped only while a device is selected, and the current edit flags go
            // along with it.
            if (SelectedDevice != null)
            {
                SystemSetup.Map(AppContextManager.DataCache, IsEdit, IsAdvanceEdit);
                // The toolkit setting decides the Wi-Fi update visibility again on every refresh.
                SystemSetup.SetWifiUpdateVisibility(_toolkitSetting.SystemFeatueEnabled);
            }
        }

        private void OnDeviceDataUpdated(object sender, DeviceEntity e)
        {
            // Each update replaces the selected device, and the next Setup call maps against it.
            SelectedDevice = e;
        }

        /// <summary>
        /// Each rule throws with a localized message; the catch logs it, shows it as an error and
        /// returns false, so only the first failing rule is reported.
        /// </summary>
        private bool Validate()
        {
            try
            {
                // Only 30, 60, 120 or 300 pass; 45, for example, falls to default and fails.
                switch (SystemSetup.QuickSessionInterval)
                {
                    case 30:
                    case 60:
                    case 120:
                    case 300:
                        break;
                    default:
                        throw new Exception(ErrorResources.Error_InvalidQuickSessionInterval);
                }

                // SystemID must lie between 1000 and 9999 inclusive: 999 gives the minimum error,
                // 10000 the maximum error, and 1000 or 9999 pass.
                switch (SystemSetup.SystemID)
                {
                    case < 1000:
                        throw new Exception(ErrorResources.Error_InvalidSystemIdMinValue);
                    case > 9999:
                        throw new Exception(ErrorResources.Error_InvalidSystemIdMaxValue);
                }

                // HubID is a ushort, so it is compared as an int for the upper bound to compile.
                switch ((int)SystemSetup.HubID)
                {
                    // As a ushort, HubID passes when it is between 10000 and 65535, and a value
                    // such as 9999 fails here.
                    case < 10000:
                        throw new Exception(ErrorResources.Error_InvalidHubIdMinValue);
                    case > 65535:
                        throw new Exception(ErrorResources.Error_InvalidHubIdMaxValue);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ShowResult(ex.Message, ResultType.Error);
                return false;
            }
        }

        #endregion

        #region Everything for Save

        /// <summary>
        /// The page's bound model; Setup, Default, the numpad and Save all read or write this one
        /// instance.
        /// </summary>
        [ObservableProperty]
        private SystemSetupModel _systemSetup = new();

        private void InitModify()
        {
            ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Info);

            // The send happens only with verified technician authorisation; the scheduler is
            // paused before BeginSend and is resumed by the SavedOk or ErrorTimeout handler.
            if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
            {
                var schema = SystemSetup.MapSchema();
                AppContextManager.BrokerScheduler.Pause();
                _asyncTxManager.SystemSetup.BeginSend(schema);
            }
            else
            {
                ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
            }
        }

        #endregion

    }
}
