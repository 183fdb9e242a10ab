/*
 * Holds shunt readings as ReactiveUI properties that notify bound views only when a value changes.
 * The four totals are kept as already formatted strings, while cycle count and state of charge
 * stay decimal. No logic ties the fields together.
 */
using System;

using ReactiveUI;

namespace Garlelio.Data.Models;

public class ShuntMetricsModel : ReactiveObject
{
	/// <summary>
	/// The strings start empty rather than null, so bindings have text before the first update.
	/// </summary>
	private string _acculmNettValue = "";

	private string _capacityNominalValue = "";

	private string _capacityNettValue = "";

	private string _recentNettValue = "";

	private decimal _shuntSocCyclesValue;

	private decimal _statusSoC;

	/// <summary>
	/// Starts at DateTime.MinValue, not the current time, until a caller sets it.
	/// </summary>
	private DateTime _timeSent = DateTime.MinValue;

	private bool _numCycleModifying;

	private bool _numSoCModifying;

	public string AcculmNettValue
	{
		get => _acculmNettValue;
		set => this.RaiseAndSetIfChanged(ref _acculmNettValue, value);
	}

	public string CapacityNominalValue
	{
		get => _capacityNominalValue;
		set => this.RaiseAndSetIfChanged(ref _capacityNominalValue, value);
	}

	public string CapacityNettValue
	{
		get => _capacityNettValue;
		set => this.RaiseAndSetIfChanged(ref _capacityNettValue, value);
	}

	public string RecentNettValue
	{
		get => _recentNettValue;
		set => this.RaiseAndSetIfChanged(ref _recentNettValue, value);
	}

	public decimal ShuntSocCyclesValue
	{
		get => _shuntSocCyclesValue;
		set => this.RaiseAndSetIfChanged(ref _shuntSocCyclesValue, value);
	}

	public decimal StatusSoC
	{
		get => _statusSoC;
		set => this.RaiseAndSetIfChanged(ref _statusSoC, value);
	}

	public DateTime TimeSent
	{
		get => _timeSent;
		set => this.RaiseAndSetIfChanged(ref _timeSent, value);
	}

	/// <summary>
	/// These are plain flags with no behaviour here, and setting one only raises a notification.
	/// </summary>
	public bool NumCycleModifying
	{
		get => _numCycleModifying;
		set => this.RaiseAndSetIfChanged(ref _numCycleModifying, value);
	}

	public bool NumSoCModifying
	{
		get => _numSoCModifying;
		set => this.RaiseAndSetIfChanged(ref _numSoCModifying, value);
	}
}
