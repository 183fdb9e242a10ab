/*
 * Keeps a set of status icons in step with the app context by polling it on a timer. The
 * constructor sets model defaults, attaches the icon commands, then hooks TimerTick and starts the
 * timer. Each tick runs RefreshDisplay under a lock. The refresh first works out IsConnected from
 * the transport mode, then writes every other flag into StatusModel, most of them ANDed with
 * IsConnected so they clear on disconnect. Exceptions thrown during a refresh are swallowed so the
 * timer keeps running.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Windows.Input;

namespace BrilaRo.ViewModels;

public partial class StatusIconsViewModel : ObservableObject
{
    private readonly IAppContextManager _appContextManager;
    private readonly ITimer _timer;
    /// <summary>
    /// Serialises RefreshDisplay so two overlapping ticks cannot interleave their writes to
    /// StatusModel.
    /// </summary>
    private readonly object refreshLock = new object();

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="appContextManager"></param>
    /// <param name="timer"></param>
    public StatusIconsViewModel(IAppContextManager appContextManager, ITimer timer)

    {
        _appContextManager = appContextManager;
        _timer = timer;
        // Defaults are set before the timer starts, so the first tick finds initialised icon
        // objects.
        StatusModel.SetDefaults();
        SetCommands();
        _timer.Tick += TimerTick;
        _timer.SetInterval(1000);
        _timer.Start();
    }

    /// <summary>
    /// dtor
    /// </summary>
    ~StatusIconsViewModel()
    {
        // The finalizer detaches the handler before disposing, so a late tick cannot call back
        // into this instance through the timer.
        _timer.Tick -= TimerTick;
        _timer.Dispose();
    }

    /// <summary>
    /// Assigns whatever Logout and NavigateToItem hold when this runs. Assigning new commands to
    /// those properties later does not reach the icons unless this method is called again.
    /// </summary>
    public void SetCommands()
    {
        StatusModel.IsConnected.StatusCommand = Logout;
        StatusModel.TransportMode.StatusCommand = Logout;
        // The wizard-required icon opens the setup wizard.
        StatusModel.WizardSetupRequired.StatusCommand = NavigateToItem;
    }

    public ICommand Logout { get; set; }
    public ICommand NavigateToItem { get; set; }

    /// <summary>
    /// The toolkit generates the public ShowIcons, SubItemTitle and StatusModel properties from
    /// these fields, with change notification.
    /// </summary>
    [ObservablePropertyAttribute]
    private bool _showIcons = false;
    [ObservablePropertyAttribute]
    private string _subItemTitle = "";
    [ObservablePropertyAttribute]
    private StatusIconsModel _statusModel = new StatusIconsModel();

    /// <summary>
    /// Refresh the icon status display
    /// </summary>
    private void RefreshDisplay()
    {
        lock (refreshLock)
        {
            // Without a context manager nothing is read, and every icon keeps its previous value.
            if (_appContextManager is null)
            {
                return;
            }
            //connection
            StatusModel.SetTransportMode(_appContextManager.Broker.TransportMode);
            // Decides IsConnected per transport: None is always disconnected, Wifi and WebAccess
            // use the broker alone, MQTT also needs the device receive side reported online, and
            // Serial uses the USB link. A mode not listed here leaves IsConnected as it was on the
            // previous tick.
            switch (StatusModel.TransportMode.Value)
            {
                case TransportModes.None:
                    StatusModel.IsConnected.Value = false;
                    break;
                case TransportModes.Wifi:
                case TransportModes.WebAccess:
                    StatusModel.IsConnected.Value = _appContextManager.Broker.IsConnected;
                    break;
                case TransportModes.MQTT:
                    StatusModel.IsConnected.Value = (_appContextManager.Broker.IsConnected && _appContextManager.DataCache.SystemStatus.MqttDeviceRxOnline);
                    break;
                case TransportModes.Serial:
                    StatusModel.IsConnected.Value = _appContextManager.Broker.UsbConnected;
                    break;
            }

            //Fw update available
            StatusModel.FirmwareUpdateAvailable.Value = (StatusModel.IsConnected.Value &&
                                                   _appContextManager.ConnectionStats.FirmwareUpdateAvailable);

            //read-only
            StatusModel.ReadOnly.Value = (StatusModel.IsConnected.Value &&
                                    !_appContextManager.ConnectionStats.EnableTx);

            //new software update
            StatusModel.NewSoftwareUpdate.Value = _appContextManager.Settings.SoftwareUpdatesAvailable;

            //Limit states
            StatusModel.SetDischargePowerRateState(_appContextManager.DataCache.ControlDischargeStatus.PowerRateState);
            StatusModel.SetChargePowerRateState(_appContextManager.DataCache.ControlChargeStatus.PowerRateState);

            //PLC states
            StatusModel.BmsChargeComplete.Value = StatusModel.IsConnected.Value && _appContextManager.DataCache.ControlChargeStatus.hasBypassComplete;
            StatusModel.BmsChargeTempRelief.Value = StatusModel.IsConnected.Value && _appContextManager.DataCache.ControlChargeStatus.hasBypassTempRelief;
            //Show an icon when plc heating is on
            //device with pk12x can heat
            StatusModel.PlcHeatingState.Value = StatusModel.IsConnected.Value && _appContextManager.DataCache.ControlThermalStatus.IsOnStateHeat;
            //device with pk12x can cool
            StatusModel.PlcCoolingState.Value = StatusModel.IsConnected.Value && _appContextManager.DataCache.ControlThermalStatus.IsOnStateCool;

            //PLC DCHG auxiliary state
            StatusModel.PlcCriticalState.Value = StatusModel.IsConnected.Value && !_appContextManager.DataCache.ControlCriticalStatus.IsBattOkState;
            StatusModel.CellMonNetworkFault.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasCellMonNetworkLinkFault();
            StatusModel.SyncTaskRequired.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasSyncTaskRequired();

            // Also ungated, unlike its neighbours.
            StatusModel.CellmonFwUpdate.Value = _appContextManager.DataAgent.Monitor.HasCellmonFwUpdateReqd();
            StatusModel.WizardSetupRequired.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasWizardSetupRequired();
            // Inverted check: the icon is on when connected and the monitor reports that the
            // bypass is not verified.
            StatusModel.BypassVerified.Value = StatusModel.IsConnected.Value && !_appContextManager.DataAgent.Monitor.HasBypassVerified();
            StatusModel.BypassIdleRunning.Value = StatusModel.IsConnected.Value && _appContextManager.DataCache.CellGroupStatus.TxBypassExtra;

            // Alerts from BMS, only care if connected.
            StatusModel.BmsHiTempAlert.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasBmsHiTempAlert();
            StatusModel.HiVoltAlert.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasBmsHiVoltAlert();
            StatusModel.LoVoltAlert.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasBmsLoVoltAlert();
            StatusModel.SupervisorAccLoVoltAlert.Value = false; // Not used
                                                                // Power is via USB-C (lastrow)
            StatusModel.UsbPower.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Monitor.HasSupervisorPowerViaUsb();
            StatusModel.TechAuthMode.Value = StatusModel.IsConnected.Value && _appContextManager.DataAgent.Authorisation.InTechnicianMode();
            // Flips between 1 and 0.3 on each refresh: 1 becomes 0.3, 0.3 becomes 1, and any other
            // starting value becomes 1.
            StatusModel.HeartBeat = StatusModel.HeartBeat == 1 ? 0.3 : 1;
        }
    }

    /// <summary>
    /// Event handler when the refresh timer ticks.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TimerTick(object sender, EventArgs e)
    {
        // A failing read only skips this tick; the next tick tries again with fresh values.
        try
        {
            RefreshDisplay();
        }
        catch (Exception)
        {
        }
    }
}
