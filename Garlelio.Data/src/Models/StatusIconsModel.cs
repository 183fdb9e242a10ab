/*
 * Holds the state behind each status bar icon as a bindable property, with the icon's value and
 * its tooltip kept together in one StatusDetails object. Every property setter raises a change
 * notification only when the new object differs from the held one. A view bound here therefore
 * sees a change when a whole StatusDetails is assigned, not when members of the held one are
 * altered. HeartBeat is a plain opacity number kept apart from the icon objects.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using ReactiveUI;

namespace Garlelio.Data.Models;

/// <summary>
/// The status bar icons: each icon is a value with its tooltip (StatusIconsExtension fills them).
/// HeartBeat is the opacity of the blinking heartbeat icon.
/// </summary>
public class StatusIconsModel : ReactiveObject
{
    /// <summary>
    /// Each backing field starts as a new StatusDetails, so a binding never reads null before the
    /// first update arrives.
    /// </summary>
    private StatusDetails<TransportModes> _transportMode = new();
    /// <summary>
    /// Equality is decided by the default comparer for the StatusDetails type; assigning a fresh
    /// instance is the sure way to notify the view.
    /// </summary>
    public StatusDetails<TransportModes> TransportMode { get => _transportMode; set => this.RaiseAndSetIfChanged(ref _transportMode, value); }

    /// <summary>
    /// Charge and discharge rates share the PlcPowerRates type but are held apart so each has its
    /// own icon and tooltip.
    /// </summary>
    private StatusDetails<PlcPowerRates> _chargePowerRateState = new();
    public StatusDetails<PlcPowerRates> ChargePowerRateState { get => _chargePowerRateState; set => this.RaiseAndSetIfChanged(ref _chargePowerRateState, value); }

    private StatusDetails<PlcPowerRates> _dischargePowerRateState = new();
    public StatusDetails<PlcPowerRates> DischargePowerRateState { get => _dischargePowerRateState; set => this.RaiseAndSetIfChanged(ref _dischargePowerRateState, value); }

    /// <summary>
    /// From here on each icon is an on or off state, carried as a boolean value.
    /// </summary>
    private StatusDetails<bool> _isConnected = new();
    public StatusDetails<bool> IsConnected { get => _isConnected; set => this.RaiseAndSetIfChanged(ref _isConnected, value); }

    private StatusDetails<bool> _firmwareUpdateAvailable = new();
    public StatusDetails<bool> FirmwareUpdateAvailable { get => _firmwareUpdateAvailable; set => this.RaiseAndSetIfChanged(ref _firmwareUpdateAvailable, value); }

    /// <summary>
    /// ReadOnly is a status icon state here, not a lock on this model; every setter stays writable.
    /// </summary>
    private StatusDetails<bool> _readOnly = new();
    public StatusDetails<bool> ReadOnly { get => _readOnly; set => this.RaiseAndSetIfChanged(ref _readOnly, value); }

    private StatusDetails<bool> _newSoftwareUpdate = new();
    public StatusDetails<bool> NewSoftwareUpdate { get => _newSoftwareUpdate; set => this.RaiseAndSetIfChanged(ref _newSoftwareUpdate, value); }

    private StatusDetails<bool> _bmsChargeComplete = new();
    public StatusDetails<bool> BmsChargeComplete { get => _bmsChargeComplete; set => this.RaiseAndSetIfChanged(ref _bmsChargeComplete, value); }

    private StatusDetails<bool> _bmsChargeTempRelief = new();
    public StatusDetails<bool> BmsChargeTempRelief { get => _bmsChargeTempRelief; set => this.RaiseAndSetIfChanged(ref _bmsChargeTempRelief, value); }

    private StatusDetails<bool> _plcHeatingState = new();
    public StatusDetails<bool> PlcHeatingState { get => _plcHeatingState; set => this.RaiseAndSetIfChanged(ref _plcHeatingState, value); }

    private StatusDetails<bool> _plcCoolingState = new();
    public StatusDetails<bool> PlcCoolingState { get => _plcCoolingState; set => this.RaiseAndSetIfChanged(ref _plcCoolingState, value); }

    private StatusDetails<bool> _plcCriticalState = new();
    public StatusDetails<bool> PlcCriticalState { get => _plcCriticalState; set => this.RaiseAndSetIfChanged(ref _plcCriticalState, value); }

    private StatusDetails<bool> _cellMonNetworkFault = new();
    public StatusDetails<bool> CellMonNetworkFault { get => _cellMonNetworkFault; set => this.RaiseAndSetIfChanged(ref _cellMonNetworkFault, value); }

    private StatusDetails<bool> _syncTaskRequired = new();
    public StatusDetails<bool> SyncTaskRequired { get => _syncTaskRequired; set => this.RaiseAndSetIfChanged(ref _syncTaskRequired, value); }

    private StatusDetails<bool> _cellmonFwUpdate = new();
    public StatusDetails<bool> CellmonFwUpdate { get => _cellmonFwUpdate; set => this.RaiseAndSetIfChanged(ref _cellmonFwUpdate, value); }

    private StatusDetails<bool> _wizardSetupRequired = new();
    public StatusDetails<bool> WizardSetupRequired { get => _wizardSetupRequired; set => this.RaiseAndSetIfChanged(ref _wizardSetupRequired, value); }

    private StatusDetails<bool> _bypassVerified = new();
    public StatusDetails<bool> BypassVerified { get => _bypassVerified; set => this.RaiseAndSetIfChanged(ref _bypassVerified, value); }

    private StatusDetails<bool> _bypassIdleRunning = new();
    public StatusDetails<bool> BypassIdleRunning { get => _bypassIdleRunning; set => this.RaiseAndSetIfChanged(ref _bypassIdleRunning, value); }

    private StatusDetails<bool> _bmsHiTempAlert = new();
    public StatusDetails<bool> BmsHiTempAlert { get => _bmsHiTempAlert; set => this.RaiseAndSetIfChanged(ref _bmsHiTempAlert, value); }

    private StatusDetails<bool> _hiVoltAlert = new();
    public StatusDetails<bool> HiVoltAlert { get => _hiVoltAlert; set => this.RaiseAndSetIfChanged(ref _hiVoltAlert, value); }

    private StatusDetails<bool> _loVoltAlert = new();
    public StatusDetails<bool> LoVoltAlert { get => _loVoltAlert; set => this.RaiseAndSetIfChanged(ref _loVoltAlert, value); }

    private StatusDetails<bool> _supervisorAccLoVoltAlert = new();
    public StatusDetails<bool> SupervisorAccLoVoltAlert { get => _supervisorAccLoVoltAlert; set => this.RaiseAndSetIfChanged(ref _supervisorAccLoVoltAlert, value); }

    private StatusDetails<bool> _usbPower = new();
    public StatusDetails<bool> UsbPower { get => _usbPower; set => this.RaiseAndSetIfChanged(ref _usbPower, value); }

    private StatusDetails<bool> _thingSpeak = new();
    public StatusDetails<bool> ThingSpeak { get => _thingSpeak; set => this.RaiseAndSetIfChanged(ref _thingSpeak, value); }

    private StatusDetails<bool> _pendingSetup = new();
    public StatusDetails<bool> PendingSetup { get => _pendingSetup; set => this.RaiseAndSetIfChanged(ref _pendingSetup, value); }

    /// <summary>
    /// The last boolean icon; properties are grouped by meaning, not by the order in which an
    /// update fills them.
    /// </summary>
    private StatusDetails<bool> _techAuthMode = new();
    public StatusDetails<bool> TechAuthMode { get => _techAuthMode; set => this.RaiseAndSetIfChanged(ref _techAuthMode, value); }

    /// <summary>
    /// Starts at 1, so the heartbeat icon is fully opaque until something changes the opacity.
    /// </summary>
    private double _heartBeat = 1;
    /// <summary>
    /// Changing this value only notifies the view; the blink comes from whatever sets it in turn.
    /// </summary>
    public double HeartBeat { get => _heartBeat; set => this.RaiseAndSetIfChanged(ref _heartBeat, value); }
}
