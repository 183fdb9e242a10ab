/*
 * Drives the thermal control configuration page. A once-a-second refresh maps the cached thermal
 * setup into an editable model, and numpad and picker dialogs change single fields. Save sends the
 * model to the device after validation and authorisation, with a PIN when a verification dialog is
 * required. The send goes through the shared thermal setup sender, whose SavedOk and ErrorTimeout
 * events request fresh thermal status and setup, resume the broker scheduler paused for the send
 * and show the outcome. Arriving on the page attaches the timer, device updates and those events;
 * leaving detaches all but the send events, which Destroy removes.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Garlelio.Localization;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Exceptions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers.Interfaces;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.ViewModels.Configuration
{
    public partial class ThermalControlPageViewModel : ConfigViewModelBase
    {
        #region Fields

        private readonly IDeviceManager _deviceManager;
        private readonly IAsyncTxManager _asyncTxManager;
        private readonly ITimer _timer;
        private readonly IAppDialogService _appDialogService;
        private readonly IPresetSetupAgent _presetSetup;

        #endregion

        #region Ctor

        public ThermalControlPageViewModel(
            BaseServices baseServices,
            MenuViewViewModel menuViewViewModel,
            StatusIconsViewModel statusIconsViewModel,
            IDeviceManager deviceManager,
            IAsyncTxManager asyncTxManager,
            ITimer timer,
            IAppDialogService appDialogService,
            IPresetSetupAgent presetSetupAgent,
            IMenuNavigationService menuNavigationService)
            : base(
                baseServices,
                menuViewViewModel,
                statusIconsViewModel,
                MenuSubItemType.Config_ThermalControl,
                menuNavigationService)
        {
            _deviceManager = deviceManager;
            _asyncTxManager = asyncTxManager;
            _timer = timer;
            _appDialogService = appDialogService;
            _presetSetup = presetSetupAgent;

            // A 1000 ms interval, so the model is re-mapped once per second while the timer runs.
            _timer.SetInterval(1000);
        }

        #endregion

        #region Base Methods

        protected override async Task Save()
        {
            // Saving is turned off first; within this method it is turned back on only when the
            // PIN dialog is cancelled or its task faults.
            CanSave = false;

            if (Validate())
            {
                AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

                // With no verification dialog required, the send starts at once without a PIN.
                if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
                {
                    InitModify();
                    return;
                }

                // The continuation runs once the PIN dialog task ends and sends its work to the
                // main thread before touching the model.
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
                                    // The PIN is sent as the modify authorisation before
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

        #endregion

        #region Overrides - Device Methods

        protected override void ShowNumpad(NumPadListType type)
        {
            // The numpad opens on the main thread with the field's current value; a null result
            // means it was cancelled, and the model is left unchanged.
            InvokeOnMainThread(async () =>
            {
                NumpadParams param = new NumpadParams(type, NumberStyles.Integer)
                {
                    Value = ControlModel.GetSetupModel(type)
                };

                var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), param);
                if (result != null)
                {
                    var value = result.Parameters.GetValue<string>("Value");
                    // The numpad writes its result in the invariant culture.
                    decimal newValue = decimal.Parse(value, CultureInfo.InvariantCulture);
                    ControlModel.SetValue(type, newValue);
                }
            });
        }

        protected override void OpenPicker(PickerListType type)
        {
            InvokeOnMainThread(async () =>
            {
                // The picker lists the values the picker type provides, and the chosen string is
                // written back unchanged; a cancelled picker returns null and changes nothing.
                string[] selections = type.GetValues();

                var result = await _appDialogService.DisplayPickerDialogAsync(type.GetDescription(), selections);
                if (result != null)
                {
                    string value = result.Parameters.GetValue<string>("Value");
                    ControlModel.SetValue(type, value);
                }
            });
        }

        /// <summary>
        /// Because this is async void, the device lookup can finish after navigation returns; until
        /// then Setup skips mapping because SelectedDevice is still null.
        /// </summary>
        protected override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            _deviceManager.SubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _timer.Tick += TimerOnTick;
            _timer.Start();

            // Removing before adding keeps one subscription each across repeated visits, since
            // Destroy is the only place they are detached.
            _asyncTxManager.ControlThermalSetup.SavedOk -= OnThermalSetupSavedOk;
            _asyncTxManager.ControlThermalSetup.SavedOk += OnThermalSetupSavedOk;
            _asyncTxManager.ControlThermalSetup.ErrorTimeout -= OnThermalSetupErrorTimeout;
            _asyncTxManager.ControlThermalSetup.ErrorTimeout += OnThermalSetupErrorTimeout;

            // A device is looked up only when none is selected and the app has a current device;
            // leaving the page clears SelectedDevice, so each visit reloads it.
            if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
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
            _asyncTxManager.ControlThermalSetup.SavedOk -= OnThermalSetupSavedOk;
            _asyncTxManager.ControlThermalSetup.ErrorTimeout -= OnThermalSetupErrorTimeout;
        }

        #endregion

        #region Private Methods

        private void OnThermalSetupSavedOk(object sender, EventArgs e)
        {
            // On success it asks for both thermal status and thermal setup again, resumes the
            // scheduler paused in InitModify and leaves both edit modes on the main thread.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoThermalStatus);
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoThermalSetup);
            AppContextManager.BrokerScheduler.Resume();
            InvokeOnMainThread(() =>
            {
                IsEdit = false;
                IsAdvanceEdit = false;
            });
            ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success);
        }

        private void OnThermalSetupErrorTimeout(object sender, EventArgs e)
        {
            // Does the same refresh requests and resume as on success, but leaves the edit modes
            // as they are.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoThermalStatus);
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoThermalSetup);
            AppContextManager.BrokerScheduler.Resume();
            ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            // Setup runs on the main thread, whatever thread raises the tick.
            InvokeOnMainThread(Setup);
        }

        protected override void Edit()
        {
            // A SetupRxTime of DateTime.MinValue is treated as no setup collected yet, so the
            // error is shown and edit mode is not entered.
            if (ControlModel.SetupRxTime == DateTime.MinValue)
            {
                ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
                return;
            }

            base.Edit();
        }

        protected override void Default()
        {
            // Replaces the model with the preset thermal schema, without keeping any current
            // values.
            var schema = _presetSetup.ControlThermal();
            ControlModel.Map(schema, false);
            ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Success, false);
        }

        protected override void Setup()
        {
            // The cache is mapped only while a device is selected, and the current edit flag goes
            // along with it.
            if (SelectedDevice != null) ControlModel.Map(AppContextManager.DataCache, IsEdit);
        }

        private void OnDeviceDataUpdated(object sender, DeviceEntity e)
        {
            // Each update replaces the selected device, and the next Setup call maps against it.
            SelectedDevice = e;
        }

        private bool Validate()
        {
            try
            {
                // High or low ambient monitoring is refused when the preset reports no ambient
                // sensor. That SavingException is shown to the user, while any other exception is
                // only logged and still returns false.
                if (!_presetSetup.HasAmbientSensor())
                {
                    if (ControlModel.MonitorHiAmbient || ControlModel.MonitorLoAmbient)
                        throw new SavingException("Ambient temperature sensor not available");
                }
                return true;
            }
            catch (SavingException ex)
            {
                ShowResult(ex.Message, ResultType.Error);
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return false;
            }
        }

        #endregion

        #region Everything for Save

        /// <summary>
        /// The page's bound model; Setup, Default, the dialogs and Save all read or write this one
        /// instance.
        /// </summary>
        [ObservableProperty]
        private ThermalControlModel _controlModel = new ThermalControlModel();

        private void InitModify()
        {
            ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Info);

            // The send happens only with verified technician authorisation; the scheduler is
            // paused before BeginSend and is resumed by the SavedOk or ErrorTimeout handler.
            if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
            {
                var schema = ControlModel.MapSchema();
                IControlThermalSetupTx broker = _asyncTxManager.ControlThermalSetup;
                AppContextManager.BrokerScheduler.Pause();
                broker.BeginSend(schema);
            }
            else
            {
                ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
            }
        }

        #endregion
    }
}
