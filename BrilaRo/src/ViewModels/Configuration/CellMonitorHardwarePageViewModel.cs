/*
 * Lets a user view, edit, reset to defaults and send the cell-monitor hardware configuration of
 * the selected device. A one-second timer re-runs Setup on the main thread, which copies the
 * cached device data into CellMonSetup while the page is shown. Save checks the values against the
 * connected supervisor model, may ask for a PIN, then pauses the broker scheduler and starts an
 * asynchronous send. The send manager's SavedOk or ErrorTimeout event then resumes the scheduler,
 * requests fresh cell-group status and reports the outcome. Navigation events attach and detach
 * the device, timer and send handlers.
 */
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using System.Threading.Tasks;
using Garlelio.Managers.Interfaces;
using Garlelio.Data.Models;
using System;
using System.Globalization;
using Garlelio.Common.Enums;
using Prism.Services;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Data.Extensions;
using Prism.Navigation;
using Garlelio.Entities;

namespace BrilaRo.ViewModels.Configuration
{
    public partial class CellMonitorHardwarePageViewModel : ConfigViewModelBase
    {
        private readonly IAppDialogService _appDialogService;
        private readonly IDeviceManager _deviceManager;
        private readonly IAsyncTxManager _asyncTxManager;
        private readonly ITimer _timer;
        private readonly IPresetSetupAgent _presetSetup;

        /// <summary>
        /// Starts as an empty model, so bindings and the receive-time check in Edit have an object
        /// before any device data has been mapped.
        /// </summary>
        [ObservableProperty]
        private CellMonSetupModel _cellMonSetup = new CellMonSetupModel();

        public CellMonitorHardwarePageViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel,
            StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService, IAppDialogService appDialogService,
            IDeviceManager deviceManager, IAsyncTxManager asyncTxManager, IPresetSetupAgent presetSetupAgent, ITimer timer)
            : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ConfigCellMonHardware, menuNavigationService)
        {
            _appDialogService = appDialogService;
            _deviceManager = deviceManager;
            _asyncTxManager = asyncTxManager;
            _presetSetup = presetSetupAgent;
            _timer = timer;

            // The interval is set once here, but ticks only reach Setup while OnNavigatedTo has
            // attached the handler and started the timer.
            _timer.SetInterval(1000);
        }

        protected override async Task Save()
        {
            // Disabled at once so a second tap cannot start a parallel save; only a cancelled or
            // failed PIN dialog turns it back on here.
            CanSave = false;

            if (Validate())
            {
                AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();

                // When no verification dialog is needed the save goes straight out; otherwise it
                // waits for a PIN.
                if (!AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
                {
                    PerformSave();
                }
                else
                {
                    // The continuation runs when the dialog task ends, and its body is moved to
                    // the main thread because it updates bound state.
                    await _appDialogService.DisplayPinCodeAsync().ContinueWith(task => InvokeOnMainThread(() =>
                    {
                        // A faulted task or a null result counts as a cancelled PIN entry, so
                        // saving is enabled again and nothing is sent.
                        if ((task != null) && (!task.IsFaulted) && (task.Result != null))
                        {
                            try
                            {
                                // The PIN is read from the dialog's "Value" parameter and sent as
                                // modify authorisation before PerformSave. Any exception from
                                // either step is shown to the user and nothing more is sent.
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
        }

        protected override void Edit()
        {
            // A receive time still at DateTime.MinValue means no configuration has been collected
            // from the device, so there is nothing valid to edit.
            if (CellMonSetup.SetupRxTime == DateTime.MinValue) //not configured so permission
            {
                ShowResult(AppResources.Lbl_MessageConfigNotCollected, ResultType.Error);
                return;
            }

            base.Edit();
        }

        protected override void Default()
        {
            // Loads the preset cell-group hardware values into the model, replacing what is on
            // screen; nothing is sent until Save.
            var defaultMounting = _presetSetup.HardwareCellGroup();
            CellMonSetup.Map(defaultMounting, false);

            ShowResult(AppResources.Lbl_MessageConfigDefault, ResultType.Info, false);
        }

        /// <summary>
        /// Reports success or failure as a bool. Each rule breach is raised as an exception whose
        /// message is shown to the user, so only the first failing rule is reported.
        /// </summary>
        bool Validate()
        {
            bool valid;

            try
            {
                // Counts both end IDs: FirstNodeID 1 and LastNodeID 14 give 14 series, and 1 to 9
                // give 9.
                var cellSeriesRange = (CellMonSetup.LastNodeID - CellMonSetup.FirstNodeID) + 1;
                var supervisorModel = AppContextManager.ConnectionStats.SupervisorFwModel;

                // The allowed series range and cell-monitor types depend on the supervisor
                // firmware model reported by the connection.
                switch (supervisorModel)
                {
                    // This model limits only the cell-monitor type; any node range passes.
                    case SupervisorModels.Model33V4s: //sr1
                        if(CellMonSetup.CellMonTypeID == CellMonTypes.CellmateK9)
                        {
                            throw new Exception("Cellmate-K9 is not allowed");
                        }
                        if (CellMonSetup.CellMonTypeID == CellMonTypes.CellmateK9LTO)
                        {
                            throw new Exception("Cellmate-K9 LTO is not allowed");
                        }
                        break;

                    // Needs 10 to 15 series inclusive, and only the two "no monitor" types.
                    case SupervisorModels.Model4S: //dash, ubermon and jumbomon
                        {

                            if (cellSeriesRange < 10)
                            {
                                throw new Exception("Cell id range has less than 10 series");
                            }

                            if (cellSeriesRange > 15)
                            {
                                throw new Exception("Cell id range has more than 15 series");
                            }

                            var cellMonType = CellMonSetup.CellMonTypeID;
                            if (cellMonType != CellMonTypes.NoType && cellMonType != CellMonTypes.None_Cellmon)
                            {
                                throw new Exception($"Cellmon type {CellMonSetup.CellMonTypeID} is not allowed");
                            }
                            break;
                        }
                    // Needs exactly 14 series, with any monitor type; the 1 to 14 example passes.
                    case SupervisorModels.Model4SeriesPlus: //bpms
                        {
                            if (cellSeriesRange != 14)
                            {
                                throw new Exception("Cell id range is not 14 series");
                            }

                            break;
                        }
                    // Needs 6 to 10 series, and either the 8S monitor or no type.
                    case SupervisorModels.Model8Series: //sr8
                        {
                            if (cellSeriesRange < 6)
                            {
                                throw new Exception("Cell id range has less than 6 series");
                            }

                            if (cellSeriesRange > 10)
                            {
                                throw new Exception("Cell id range has more than 10 series");
                            }

                            if (CellMonSetup.CellMonTypeID != CellMonTypes.Cellmon8S && CellMonSetup.CellMonTypeID != CellMonTypes.NoType)
                            {
                                throw new Exception($"Cellmon type {CellMonSetup.CellMonTypeID} is not allowed");
                            }
                            break;
                        }
                    // Needs 10 to 15 series, and either the VE monitor or no type.
                    case SupervisorModels.Model7V3s: //sr3
                        {
                            if (cellSeriesRange < 10)
                            {
                                throw new Exception("Cell id range has less than 10 series");
                            }

                            if (cellSeriesRange > 15)
                            {
                                throw new Exception("Cell id range has more than 15 series");
                            }

                            var cellMonType = CellMonSetup.CellMonTypeID;
                            if (cellMonType != CellMonTypes.NoType && cellMonType != CellMonTypes.VE_CellMon)
                            {
                                throw new Exception($"Cellmon type {CellMonSetup.CellMonTypeID} is not allowed");
                            }
                            break;
                        }
                    // Models not listed above have no rules here, so their values always pass.
                    default:
                        break;
                }

                valid = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                ShowResult(e.Message, ResultType.Error);
                valid = false;
            }
            return valid;
        }

        void OnDeviceDataUpdated(object sender, DeviceEntity e)
        {
            // Stores the pushed device entity, which the next timer-driven Setup then uses.
            SelectedDevice = e;
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            // Tick events may arrive off the UI thread, so Setup is marshalled to the main thread.
            InvokeOnMainThread(Setup);
        }


        protected override void Setup()
        {
            base.Setup();

            // Until a device is selected the model keeps its previous values.
            if (SelectedDevice != null)
            {
                // Update config
                CellMonSetup.Map(AppContextManager.DataCache, IsEdit);
            }
        }

        protected override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            _deviceManager.SubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _timer.Tick += TimerOnTick;

            // Removing before adding keeps exactly one handler on the shared sender when the page
            // is shown again; Destroy removes them for good.
            _asyncTxManager.CellMonHardwareSetup.SavedOk -= OnCellMonHardwareSetupSavedOk;
            _asyncTxManager.CellMonHardwareSetup.SavedOk += OnCellMonHardwareSetupSavedOk;

            _asyncTxManager.CellMonHardwareSetup.ErrorTimeout -= OnCellMonHardwareSetupErrorTimeout;
            _asyncTxManager.CellMonHardwareSetup.ErrorTimeout += OnCellMonHardwareSetupErrorTimeout;

            // Scanned through barcode
            if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
            {
                // Covers arrival by barcode scan, when no device was selected before navigation,
                // by loading the current device and filling the page at once.
                var deviceEntity = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
                AppContextManager.SetMqttSetupCurrentDevice();

                SelectedDevice = deviceEntity;
                Setup();
            }

            // Started after the device lookup, so the first tick already sees the device chosen
            // above.
            _timer.Start();

            // Falls back to an empty title when no device could be found.
            PageTitle = SelectedDevice?.Name ?? "";
        }

        protected override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            _timer.Stop();
            // Clearing the device makes any Setup still queued skip its mapping after the page is
            // left.
            SelectedDevice = null;

            _deviceManager.UnsubscribeDeviceTopics();
            _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
            _timer.Tick -= TimerOnTick;
        }

        protected override void Destroy()
        {
            // The sender is shared, so a page that is gone no longer answers its outcomes.
            _asyncTxManager.CellMonHardwareSetup.SavedOk -= OnCellMonHardwareSetupSavedOk;
            _asyncTxManager.CellMonHardwareSetup.ErrorTimeout -= OnCellMonHardwareSetupErrorTimeout;
        }

        private void OnCellMonHardwareSetupSavedOk(object sender, EventArgs e)
        {
            // Both outcomes ask for fresh cell-group status and resume the scheduler paused in
            // PerformSave, so a save always releases that pause.
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoCellGroupStatus);
            AppContextManager.BrokerScheduler.Resume();
            InvokeOnMainThread(() =>
            {
                // Leaving edit mode here lets later ticks show the device's values again.
                IsEdit = false;
                IsAdvanceEdit = false;
            });
            ShowResult(AppResources.Lbl_MessageConfigSavedOk, ResultType.Success);
        }

        private void OnCellMonHardwareSetupErrorTimeout(object sender, EventArgs e)
        {
            AppContextManager.CmdTx.RequestInfo(CommandTypes.InfoCellGroupStatus);
            AppContextManager.BrokerScheduler.Resume();
            ShowResult(AppResources.Lbl_MessageConfigErrorTimeout, ResultType.Error);
        }

        protected override void ShowNumpad(NumPadListType type)
        {
            InvokeOnMainThread(
                async () =>
                {
                    // Prefills the numpad with the current value for this field, read through the
                    // field type.
                    NumpadParams nump = new (type, System.Globalization.NumberStyles.Integer)
                    {
                        Value = CellMonSetup.GetSetupModel(type)
                    };

                    var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), nump);

                    // A null result means the dialog was dismissed, and the field is left
                    // unchanged.
                    if (result != null)
                    {
                        // The numpad uses integer style, but the text is parsed as a decimal using
                        // the invariant culture the numpad writes it in.
                        var value = decimal.Parse(result.Parameters.GetValue<string>("Value"), CultureInfo.InvariantCulture);

                        CellMonSetup.SetValue(type, value);
                    }
                }
            );
        }

        protected override void OpenPicker(PickerListType type)
        {
            InvokeOnMainThread(
                async () =>
                {
                    // The picker's options come from the field type, and the chosen string is
                    // stored as it is.
                    string[] options = type.GetValues();
                    var result = await _appDialogService.DisplayPickerDialogAsync(type.GetDescription(), options);

                    if (result != null)
                    {
                        string value = result.Parameters.GetValue<string>("Value");
                        CellMonSetup.SetValue(type, value);
                    }
                }
            );
        }

        void PerformSave()
        {
            ShowResult(AppResources.Lbl_MessageConfigSending, ResultType.Info);

            // Even after a PIN, nothing is sent unless technician authorisation is verified; the
            // "not in setup mode" message is shown instead.
            if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
            {
                var setup = CellMonSetup.MapSchema();
                // Paused before the send starts, so scheduled broker traffic waits until the
                // SavedOk or ErrorTimeout handler resumes it.
                AppContextManager.BrokerScheduler.Pause();

                _asyncTxManager.CellMonHardwareSetup.BeginSend(setup);
            }
            else
                ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Error);
        }
    }
}
