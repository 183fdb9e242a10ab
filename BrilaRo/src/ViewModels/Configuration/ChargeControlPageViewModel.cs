/*
 * Lets a user view, edit, reset and send the charge-control configuration of the selected device.
 * A one-second timer re-runs Setup on the main thread, which copies the cached setup, status and
 * actual values into ControlCharge unless the page is in edit mode. Save may ask for a PIN, then
 * pauses the broker scheduler and starts an asynchronous send. The send manager's SavedOk or
 * ErrorTimeout event resumes the scheduler, requests fresh charge status and setup, and reports
 * the result. Navigation events attach and detach the device, timer and send handlers.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Common.Enums;
using Garlelio.Data.Models;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using Prism.Services;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Entities;
using Garlelio.Data.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Navigation;

namespace BrilaRo.ViewModels.Configuration
{
    public partial class ChargeControlPageViewModel : ConfigViewModelBase
    {
        private readonly IDeviceManager _deviceManager;
        private readonly IAsyncTxManager _asyncTxManager;
        private readonly ITimer _timer;
        private readonly IAppDialogService _appDialogService;
        private readonly IPresetSetupAgent _presetSetup;

        /// <summary>
        /// Setup and Status are created up front, so Edit can read Setup.CollectRxTime before any
        /// device data has been mapped.
        /// </summary>
        [ObservableProperty]
        private ControlChargeModel _controlCharge = new ControlChargeModel { Setup = new(), Status = new() };

        public ChargeControlPageViewModel(
            BaseServices baseServices,
            MenuViewViewModel menuViewViewModel,
            StatusIconsViewModel statusIconsViewModel,
            IDeviceManager deviceManager, IAsyncTxManager asyncTxManager, IPresetSetupAgent presetSetupAgent, ITimer timer,
            IAppDialogService appDialogService, IMenuNavigationService menuNavigationService)
            : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ConfigControlCharge, menuNavigationService)
        {
            _deviceManager = deviceManager;
            _asyncTxManager = asyncTxManager;
            _timer = timer;
            _appDialogService = appDialogService;
            _presetSetup = presetSetupAgent;

            _timer.SetInterval(1000);
        }

        protected override async Task Save()
        {
            // Disabled at once so a second tap cannot start a parallel save. Unlike the
            // cell-monitor page, no range or type validation runs first.
            CanSave = false;

            AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

            if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
            {
                PerformSave();
            }
            else
            {
                // The continuation moves to the main thread because it updates bound state. A
                // faulted task or a null result enables saving again and sends nothing.
                await _appDialogService.DisplayPinCodeAsync().ContinueWith(task => InvokeOnMainThread(() =>
                {
                    if (!task.IsFaulted && task.Result != null)
                    {
                        try
                        {
                            // The PIN from the dialog's "Value" parameter is sent as modify
                            // authorisation before PerformSave; a failure in either step is shown
                            // and logged.
                            string authPassKey = task.Result.Parameters.GetValue<string>("Value");
                            AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(authPassKey);
                            PerformSave();
                        }
                        catch (Exception e)
                        {
                            ShowResult(e.Message, ResultType.Error);
                            Console.WriteLine(e);
                        }
                    }
                    else
                        CanSave = true;
                }));
            }
        }

        protected override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            _deviceManager.SubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _timer.Tick += TimerOnTick;
            // Started before the barcode lookup below, so a tick can run Setup before a device is
            // chosen, and Setup then skips its mapping.
            _timer.Start();

            // Removing before adding keeps exactly one handler on the shared sender across repeat
            // visits; Destroy removes them for good.
            _asyncTxManager.ControlChargeSetup.SavedOk -= OnChargeSetupSavedOk;
            _asyncTxManager.ControlChargeSetup.SavedOk += OnChargeSetupSavedOk;

            _asyncTxManager.ControlChargeSetup.ErrorTimeout -= OnChargeSetupErrorTimeout;
            _asyncTxManager.ControlChargeSetup.ErrorTimeout += OnChargeSetupErrorTimeout;

            // Scanned through barcode
            if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
            {
                // Covers arrival by barcode scan, when no device was selected yet, by loading the
                // current device and filling the page at once.
                var deviceEntity = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
                AppContextManager.SetMqttSetupCurrentDevice();

                SelectedDevice = deviceEntity;
                Setup();
            }

            PageTitle = SelectedDevice?.Name ?? "";
        }

        protected override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            _timer.Stop();
            // Clearing the device makes any Setup still queued skip its mapping once the page is
            // gone.
            SelectedDevice = null;

            _deviceManager.UnsubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;

            _timer.Tick -= TimerOnTick;
        }

        protected override void Destroy()
        {
            // The sender is shared, so a page that is gone no longer answers its outcomes.
            _asyncTxManager.ControlChargeSetup.SavedOk -= OnChargeSetupSavedOk;
            _asyncTxManager.ControlChargeSetup.ErrorTimeout -= OnChargeSetupErrorTimeout;
        }

        private void OnChargeSetupSavedOk(object sender, EventArgs e)
        {
            // Both outcomes request charge status and setup again and resume the scheduler paused
            // in PerformSave.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoChargeStatus);
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoChargeSetup);
            AppContextManager.BrokerScheduler.Resume();
            InvokeOnMainThread(() =>
            {
                // Leaving edit mode lets the next tick overwrite the form with the device's values
                // again.
                IsEdit = false;
                IsAdvanceEdit = false;
            });
            ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success);
        }

        private void OnChargeSetupErrorTimeout(object sender, EventArgs e)
        {
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoChargeStatus);
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoChargeSetup);
            AppContextManager.BrokerScheduler.Resume();
            ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            InvokeOnMainThread(Setup);
        }

        protected override void Edit()
        {
            // A collect time still at DateTime.MinValue means no setup has been received from the
            // device, so editing is refused.
            if (ControlCharge.Setup.CollectRxTime == DateTime.MinValue) //not configured so permission
            {
                ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
                return;
            }

            base.Edit();

            // Also marks the model itself as being edited, separately from the page-level flag set
            // by base.Edit.
            ControlCharge.IsEdit = true;
        }

        protected override void Default()
        {
            var cs = AppContextManager.DataCache;
            // The defaults are built from the cached cell-group and shunt setups, so they follow
            // the device's current hardware.
            var ccDefault = _presetSetup.ControlCharge(cs.CellGroupSetup, cs.ShuntSetup);
            ControlCharge.MapSetup(ccDefault);

            ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Info, false);
        }

        protected override void Setup()
        {
            base.Setup();

            // While editing, timer ticks must not replace the user's unsaved values with cached
            // ones.
            if (IsEdit == false)
            { //was being editted do not update
                if (SelectedDevice != null)
                {
                    // Update config
                    var cc = AppContextManager.DataCache;
                    ControlCharge.MapSetup(cc.ControlChargeSetup); //configuration
                    ControlCharge.MapStatus(cc.ControlChargeStatus); //status
                    // Reads live values from the whole cache, not only the charge-control entries.
                    ControlCharge.MapActual(cc);
                    ControlCharge.IsEdit = false;
                }
            }
        }

        void OnDeviceDataUpdated(object sender, DeviceEntity e)
        {
            SelectedDevice = e;
        }

        protected override void ShowNumpad(NumPadListType type)
        {
            InvokeOnMainThread(async () =>
            {
                // Prefills the numpad with this field's current value; a null result means the
                // dialog was dismissed and nothing changes.
                NumpadParams nump = new NumpadParams(type, System.Globalization.NumberStyles.Integer)
                {
                    Value = ControlCharge.GetControlChargeValueModel(type)
                };

                var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), nump);

                if (result != null)
                {
                    // The entered text is parsed with decimal.Parse using the invariant culture.
                    var value = decimal.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);

                    ControlCharge.SetControlChargeValue(type, value);
                }
            });
        }

        protected override void OpenPicker(PickerListType type)
        {
            InvokeOnMainThread(
                async () =>
                {
                    // The options come from the field type, and the chosen string is passed on to
                    // the model without conversion.
                    var options = type.GetValues();
                    var result = await _appDialogService.DisplayPickerDialogAsync(type.GetDescription(), options);

                    if (result != null)
                    {
                        var value = result.Parameters.GetValue<string>("Value");

                        ControlCharge.SetControlChargeValue(type, value);
                    }
                }
            );
        }

        void PerformSave()
        {
            ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Info);

            // Nothing is sent without verified technician authorisation; the "not in setup mode"
            // message is shown instead.
            if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
            {
                var setupSchema = ControlCharge.MapSetupSchema();
                // Paused before the send starts, so scheduled broker traffic waits until the
                // SavedOk or ErrorTimeout handler resumes it.
                AppContextManager.BrokerScheduler.Pause();

                _asyncTxManager.ControlChargeSetup.BeginSend(setupSchema);
            }
            else
            {
                ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
            }
        }
    }
}
