/*
 * Gathers the values a setup wizard edits as ReactiveUI properties that notify on change: device
 * type choices, cell counts, capacity, and a set of boolean step flags. Map fills the device-side
 * values from a data cache. Default fills them from a cell-group schema plus fixed choices for
 * each variant. Both methods take a multimon8 flag that changes how they pick values. Apart from
 * the scheduler pair in Map, neither method touches the step flags, so those keep their field
 * defaults or whatever was last set.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

using ReactiveUI;

namespace Garlelio.Data.Models;

public class SetupWizardModel : ReactiveObject
{
	private BattTypes _battTypeID;

	private CellMonTypes _cellMonTypeID;

	private ShuntTypes _shuntTypeID;

	private CanbusModes _canbusMode;

	private ushort _lastNodeID;

	private ushort _nomCellsInSeries;

	private bool _diffNomCellsInSeries;

	private decimal _nomCapacity_mAh;

	/// <summary>
	/// The update flags from here through _updateScheduler start mixed: system setup, expansion and
	/// time sync start off, and the rest start on. Only _updateScheduler is later overwritten, by
	/// Map.
	/// </summary>
	private bool _updateSystemSetup;

	private bool _updateCellGroup = true;

	private bool _updateShuntSetup = true;

	private bool _updateExpansion;

	private bool _updateIntegration = true;

	private bool _updateTimeSync;

	private bool _updateCriticalControl = true;

	private bool _updateChargeControl = true;

	private bool _updateDischargeControl = true;

	private bool _updateThermalControl = true;

	private bool _updateRemoteControl = true;

	private bool _updateSocLimit = true;

	private bool _updateScheduler = true;

	/// <summary>
	/// From here on the flags change only through their properties. _setTime, _mqttTiming and
	/// _mqttDisable start true and the rest start false. Only _showScheduler is written by Map.
	/// </summary>
	private bool _factorySteps;

	private bool _setTime = true;

	private bool _paid;

	private bool _mqttProp;

	private bool _mqttTiming = true;

	private bool _mqttDisable = true;

	private bool _mqttProvision;

	private bool _wifiJoin;

	private bool _wifiForget;

	private bool _reboot;

	private bool _addToTeam;

	private bool _returnToUsb;

	private bool _ownerOverride;

	private bool _systemIdOverride;

	private bool _cloudKeyOverride;

	private bool _showFactory;

	private bool _showScheduler;

	public BattTypes BattTypeID
	{
		get => _battTypeID;
		set => this.RaiseAndSetIfChanged(ref _battTypeID, value);
	}

	public CellMonTypes CellMonTypeID
	{
		get => _cellMonTypeID;
		set => this.RaiseAndSetIfChanged(ref _cellMonTypeID, value);
	}

	public ShuntTypes ShuntTypeID
	{
		get => _shuntTypeID;
		set => this.RaiseAndSetIfChanged(ref _shuntTypeID, value);
	}

	public CanbusModes CanbusMode
	{
		get => _canbusMode;
		set => this.RaiseAndSetIfChanged(ref _canbusMode, value);
	}

	public ushort LastNodeID
	{
		get => _lastNodeID;
		set => this.RaiseAndSetIfChanged(ref _lastNodeID, value);
	}

	public ushort NomCellsInSeries
	{
		get => _nomCellsInSeries;
		set => this.RaiseAndSetIfChanged(ref _nomCellsInSeries, value);
	}

	/// <summary>
	/// When false, Default forces NomCellsInSeries to equal LastNodeID. Map copies this flag but
	/// does not act on it.
	/// </summary>
	public bool DiffNomCellsInSeries
	{
		get => _diffNomCellsInSeries;
		set => this.RaiseAndSetIfChanged(ref _diffNomCellsInSeries, value);
	}

	/// <summary>
	/// Filled by Map, this holds the schema capacity divided by 1000. Filled by Default, it holds
	/// 100 or 80. Either way it is not on the schema's scale.
	/// </summary>
	public decimal NomCapacity_mAh
	{
		get => _nomCapacity_mAh;
		set => this.RaiseAndSetIfChanged(ref _nomCapacity_mAh, value);
	}

	public bool UpdateSystemSetup
	{
		get => _updateSystemSetup;
		set => this.RaiseAndSetIfChanged(ref _updateSystemSetup, value);
	}

	public bool UpdateCellGroup
	{
		get => _updateCellGroup;
		set => this.RaiseAndSetIfChanged(ref _updateCellGroup, value);
	}

	public bool UpdateShuntSetup
	{
		get => _updateShuntSetup;
		set => this.RaiseAndSetIfChanged(ref _updateShuntSetup, value);
	}

	public bool UpdateExpansion
	{
		get => _updateExpansion;
		set => this.RaiseAndSetIfChanged(ref _updateExpansion, value);
	}

	public bool UpdateIntegration
	{
		get => _updateIntegration;
		set => this.RaiseAndSetIfChanged(ref _updateIntegration, value);
	}

	public bool UpdateTimeSync
	{
		get => _updateTimeSync;
		set => this.RaiseAndSetIfChanged(ref _updateTimeSync, value);
	}

	public bool UpdateCriticalControl
	{
		get => _updateCriticalControl;
		set => this.RaiseAndSetIfChanged(ref _updateCriticalControl, value);
	}

	public bool UpdateChargeControl
	{
		get => _updateChargeControl;
		set => this.RaiseAndSetIfChanged(ref _updateChargeControl, value);
	}

	public bool UpdateDischargeControl
	{
		get => _updateDischargeControl;
		set => this.RaiseAndSetIfChanged(ref _updateDischargeControl, value);
	}

	public bool UpdateThermalControl
	{
		get => _updateThermalControl;
		set => this.RaiseAndSetIfChanged(ref _updateThermalControl, value);
	}

	public bool UpdateRemoteControl
	{
		get => _updateRemoteControl;
		set => this.RaiseAndSetIfChanged(ref _updateRemoteControl, value);
	}

	public bool UpdateSocLimit
	{
		get => _updateSocLimit;
		set => this.RaiseAndSetIfChanged(ref _updateSocLimit, value);
	}

	public bool UpdateScheduler
	{
		get => _updateScheduler;
		set => this.RaiseAndSetIfChanged(ref _updateScheduler, value);
	}

	public bool FactorySteps
	{
		get => _factorySteps;
		set => this.RaiseAndSetIfChanged(ref _factorySteps, value);
	}

	public bool SetTime
	{
		get => _setTime;
		set => this.RaiseAndSetIfChanged(ref _setTime, value);
	}

	public bool MqttTiming
	{
		get => _mqttTiming;
		set => this.RaiseAndSetIfChanged(ref _mqttTiming, value);
	}

	public bool Paid
	{
		get => _paid;
		set => this.RaiseAndSetIfChanged(ref _paid, value);
	}

	public bool MqttDisable
	{
		get => _mqttDisable;
		set => this.RaiseAndSetIfChanged(ref _mqttDisable, value);
	}

	public bool MqttProp
	{
		get => _mqttProp;
		set => this.RaiseAndSetIfChanged(ref _mqttProp, value);
	}

	public bool MqttProvision
	{
		get => _mqttProvision;
		set => this.RaiseAndSetIfChanged(ref _mqttProvision, value);
	}

	public bool WifiJoin
	{
		get => _wifiJoin;
		set => this.RaiseAndSetIfChanged(ref _wifiJoin, value);
	}

	public bool WifiForget
	{
		get => _wifiForget;
		set => this.RaiseAndSetIfChanged(ref _wifiForget, value);
	}

	public bool Reboot
	{
		get => _reboot;
		set => this.RaiseAndSetIfChanged(ref _reboot, value);
	}

	public bool AddToTeam
	{
		get => _addToTeam;
		set => this.RaiseAndSetIfChanged(ref _addToTeam, value);
	}

	public bool ReturnToUsb
	{
		get => _returnToUsb;
		set => this.RaiseAndSetIfChanged(ref _returnToUsb, value);
	}

	public bool OwnerOverride
	{
		get => _ownerOverride;
		set => this.RaiseAndSetIfChanged(ref _ownerOverride, value);
	}

	public bool SystemIdOverride
	{
		get => _systemIdOverride;
		set => this.RaiseAndSetIfChanged(ref _systemIdOverride, value);
	}

	public bool CloudKeyOverride
	{
		get => _cloudKeyOverride;
		set => this.RaiseAndSetIfChanged(ref _cloudKeyOverride, value);
	}

	public bool ShowFactory
	{
		get => _showFactory;
		set => this.RaiseAndSetIfChanged(ref _showFactory, value);
	}

	public bool ShowScheduler
	{
		get => _showScheduler;
		set => this.RaiseAndSetIfChanged(ref _showScheduler, value);
	}

	/// <summary>
	/// Reads system, cell-group, shunt and comms setup from the cache, and each must be non-null or
	/// the member access throws. Order matters only for the scheduler pair, where ShowScheduler
	/// copies UpdateScheduler after it is set.
	/// </summary>
	public void Map(IDataCache data, bool multimon8 = false)
	{
		SystemSetupSchema systemSetup = data.SystemSetup;
		CellGroupSetupSchema cellGroupSetup = data.CellGroupSetup;
		ShuntSetupSchema shuntSetup = data.ShuntSetup;
		BattTypeID = cellGroupSetup.BattTypeID;
		CellMonTypeID = cellGroupSetup.CellMonTypeID;
		// With multimon8 the node count comes from the cell count instead. For NomCellsInSeries 16
		// and LastNodeID 4, LastNodeID becomes 16 with the flag and 4 without it.
		LastNodeID = (multimon8 ? cellGroupSetup.NomCellsInSeries : cellGroupSetup.LastNodeID);
		NomCellsInSeries = cellGroupSetup.NomCellsInSeries;
		DiffNomCellsInSeries = cellGroupSetup.DiffNomCellsInSeries;
		// Both scheduler flags take the system setup's ShowScheduler value, which replaces
		// UpdateScheduler's default of true.
		UpdateScheduler = systemSetup.ShowScheduler;
		ShowScheduler = UpdateScheduler;
		ShuntTypeID = shuntSetup.ShuntTypeID;
		CanbusMode = data.CommsChSetup.CanbusMode;
		// Dividing by 1000m keeps decimal precision, so a schema value of 100000 becomes 100 and
		// 80500 becomes 80.5.
		NomCapacity_mAh = shuntSetup.NomCapacity_mAh / 1000m;
	}

	/// <summary>
	/// Unlike Map, this takes LastNodeID straight from the schema whatever multimon8 is. The flag
	/// only picks the shunt type, the CAN bus mode and the capacity.
	/// </summary>
	public void Default(CellGroupSetupSchema cellGroup, bool multimon8 = false)
	{
		BattTypeID = cellGroup.BattTypeID;
		CellMonTypeID = cellGroup.CellMonTypeID;
		LastNodeID = cellGroup.LastNodeID;
		NomCellsInSeries = cellGroup.NomCellsInSeries;
		DiffNomCellsInSeries = cellGroup.DiffNomCellsInSeries;
		// multimon8 gives no shunt, MPPT CAN bus mode and capacity 100. Otherwise the result is
		// MiniShuntCT, no CAN bus mode and capacity 80.
		if (multimon8)
		{
			ShuntTypeID = ShuntTypes.None;
			CanbusMode = CanbusModes.MPPT;
			NomCapacity_mAh = 100.0m;
		}
		else
		{
			ShuntTypeID = ShuntTypes.MiniShuntCT;
			CanbusMode = CanbusModes.None;
			NomCapacity_mAh = 80.0m;
		}

		// This runs last so it overrides the schema cell count. With DiffNomCellsInSeries false,
		// LastNodeID 16 and NomCellsInSeries 8, NomCellsInSeries ends as 16. Map has no such step.
		if (!DiffNomCellsInSeries)
		{
			NomCellsInSeries = LastNodeID;
		}
	}
}
