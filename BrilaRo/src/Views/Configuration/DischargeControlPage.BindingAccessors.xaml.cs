/*
 * Static accessors read and write values on a DischargeControlPageViewModel and on the
 * ControlDischarge model it holds, including that model's Setup and Status objects. Most bound
 * values get three kinds of method: a getter that returns the value paired with a flag, a setter
 * that writes it, and one method per path segment that returns the object at that step. Getters
 * and setters walk the path with null-conditional access, so a missing step gives a default tuple
 * or a skipped write rather than an exception. The segment methods read the path directly and
 * expect every earlier step to be present. IsEdit and ShowNumpadCommand appear as numbered sets
 * whose bodies are identical.
 */
namespace BrilaRo.Views.Configuration;

using CommunityToolkit.Mvvm.Input;
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using BrilaRo.Views;
using BindingContext = BrilaRo.ViewModels.Configuration.DischargeControlPageViewModel;

public partial class DischargeControlPage : PageBase
{
	/// <summary>
	/// Writes IsEdit straight on the context, so a null context makes the call a no-op; the context
	/// is the only step in this path.
	/// </summary>
	private static void SetIsEdit1(BindingContext bctx, bool value)
	{
		if (bctx is not null) bctx.IsEdit = value;
	}
	/// <summary>
	/// Returns the context unchanged as the first and only segment of the IsEdit path, typed object
	/// like every other segment method here.
	/// </summary>
	private static object IsEdit1Source(BindingContext tsrc)
		=> tsrc;

	/// <summary>
	/// The bool in the tuple reports whether the whole path resolved, which keeps a real false
	/// apart from a missing value: with ControlDischarge null the result is (false, false), while a
	/// resolved Setup whose MonitorCellVoltLo is false gives (false, true).
	/// </summary>
	private static (bool, bool) GetMonitorCellVoltLo(BindingContext bctx)
		=> bctx?.ControlDischarge?.Setup is { } setup ? (setup.MonitorCellVoltLo, true) : default;
	/// <summary>
	/// Writes only when both ControlDischarge and Setup are non-null; otherwise the value is
	/// dropped with no error and nothing tells the caller.
	/// </summary>
	private static void SetMonitorCellVoltLo(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge?.Setup is { } setup) setup.MonitorCellVoltLo = value;
	}
	private static object MonitorCellVoltLoSource(BindingContext tsrc)
		=> tsrc;
	/// <summary>
	/// The parameter is annotated nullable, yet the body dereferences it without a check, so the
	/// caller must pass a non-null context or a NullReferenceException follows.
	/// </summary>
	private static object MonitorCellVoltLoControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	/// <summary>
	/// Second segment of the path: it needs a non-null ControlDischarge and returns Setup, which
	/// may itself be null.
	/// </summary>
	private static object MonitorCellVoltLoSetup(BindingContext bctx)
		=> bctx.ControlDischarge.Setup;

	/// <summary>
	/// Same pattern as the Setup getters, but through ControlDischarge.Status; a null Status also
	/// yields (false, false).
	/// </summary>
	private static (bool, bool) GetHasCellVoltPause(BindingContext bctx)
		=> bctx?.ControlDischarge?.Status is { } status ? (status.hasCellVoltPause, true) : default;
	private static void SetHasCellVoltPause(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge?.Status is { } status) status.hasCellVoltPause = value;
	}
	private static object HasCellVoltPauseSource(BindingContext tsrc)
		=> tsrc;
	private static object HasCellVoltPauseControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	/// <summary>
	/// Returns Status, the last object on the path before the flag is read.
	/// </summary>
	private static object HasCellVoltPauseStatus(BindingContext bctx)
		=> bctx.ControlDischarge.Status;

	/// <summary>
	/// Highlight values sit on ControlDischarge itself, so this path is one step shorter than the
	/// Setup and Status paths and has no third segment method.
	/// </summary>
	private static (bool, bool) GetHighlightCellVoltRecover(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.HighlightCellVoltRecover, true) : default;
	private static void SetHighlightCellVoltRecover(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge is { } model) model.HighlightCellVoltRecover = value;
	}
	private static object HighlightCellVoltRecoverSource(BindingContext tsrc)
		=> tsrc;
	private static object HighlightCellVoltRecoverControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	/// <summary>
	/// Returns the command with true for any non-null context and (null, false) for a null one;
	/// with no matching setter, this binding is read-only.
	/// </summary>
	private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadCommand1(BindingContext bctx)
		=> bctx is not null ? (bctx.ShowNumpadCommand, true) : default;
	private static object ShowNumpadCommand1Source(BindingContext tsrc)
		=> tsrc;

	/// <summary>
	/// Only ControlDischarge has to be non-null for this read to succeed, since the value lives
	/// directly on it.
	/// </summary>
	private static (bool, bool) GetEditCellVoltRecover(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.EditCellVoltRecover, true) : default;
	private static void SetEditCellVoltRecover(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge is { } model) model.EditCellVoltRecover = value;
	}
	private static object EditCellVoltRecoverSource(BindingContext tsrc)
		=> tsrc;
	private static object EditCellVoltRecoverControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	/// <summary>
	/// For decimal values the default tuple is (0m, false), so a voltage of zero read from Setup
	/// differs from a missing Setup only in the second item.
	/// </summary>
	private static (decimal, bool) GetCellVoltResume(BindingContext bctx)
		=> bctx?.ControlDischarge?.Setup is { } setup ? (setup.CellVoltResume, true) : default;
	private static void SetCellVoltResume(BindingContext bctx, decimal value)
	{
		// A missing Setup drops the entered voltage without any error.
		if (bctx?.ControlDischarge?.Setup is { } setup) setup.CellVoltResume = value;
	}
	private static object CellVoltResumeSource(BindingContext tsrc)
		=> tsrc;
	private static object CellVoltResumeControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	private static object CellVoltResumeSetup(BindingContext bctx)
		=> bctx.ControlDischarge.Setup;

	/// <summary>
	/// The only failing case here is a null context, which gives (false, false).
	/// </summary>
	private static (bool, bool) GetIsEdit2(BindingContext bctx)
		=> bctx is not null ? (bctx.IsEdit, true) : default;
	/// <summary>
	/// Same body as SetIsEdit1; each numbered IsEdit set repeats it unchanged.
	/// </summary>
	private static void SetIsEdit2(BindingContext bctx, bool value)
	{
		if (bctx is not null) bctx.IsEdit = value;
	}
	private static object IsEdit2Source(BindingContext tsrc)
		=> tsrc;

	/// <summary>
	/// Reads from ControlDischarge directly; a null context or model gives (false, false).
	/// </summary>
	private static (bool, bool) GetMonitorCellVoltRecover(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.MonitorCellVoltRecover, true) : default;
	private static void SetMonitorCellVoltRecover(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge is { } model) model.MonitorCellVoltRecover = value;
	}
	private static object MonitorCellVoltRecoverSource(BindingContext tsrc)
		=> tsrc;
	private static object MonitorCellVoltRecoverControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	private static (bool, bool) GetHasCellVoltLimPower(BindingContext bctx)
		=> bctx?.ControlDischarge?.Status is { } status ? (status.hasCellVoltLimPower, true) : default;
	/// <summary>
	/// Writes into Status, not Setup, and only when both ControlDischarge and Status exist.
	/// </summary>
	private static void SetHasCellVoltLimPower(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge?.Status is { } status) status.hasCellVoltLimPower = value;
	}
	private static object HasCellVoltLimPowerSource(BindingContext tsrc)
		=> tsrc;
	private static object HasCellVoltLimPowerControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	private static object HasCellVoltLimPowerStatus(BindingContext bctx)
		=> bctx.ControlDischarge.Status;

	private static (bool, bool) GetHighlightCellVoltLowPower(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.HighlightCellVoltLowPower, true) : default;
	/// <summary>
	/// A null ControlDischarge makes this write a no-op.
	/// </summary>
	private static void SetHighlightCellVoltLowPower(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge is { } model) model.HighlightCellVoltLowPower = value;
	}
	private static object HighlightCellVoltLowPowerSource(BindingContext tsrc)
		=> tsrc;
	private static object HighlightCellVoltLowPowerControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadCommand2(BindingContext bctx)
		=> bctx is not null ? (bctx.ShowNumpadCommand, true) : default;
	private static object ShowNumpadCommand2Source(BindingContext tsrc)
		=> tsrc;

	private static (bool, bool) GetEditLimpPower(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.EditLimpPower, true) : default;
	private static void SetEditLimpPower(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge is { } model) model.EditLimpPower = value;
	}
	private static object EditLimpPowerSource(BindingContext tsrc)
		=> tsrc;
	private static object EditLimpPowerControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	/// <summary>
	/// CellVoltLimPower is a decimal on Setup; with Setup null the getter returns (0m, false) and
	/// the setter below writes nothing.
	/// </summary>
	private static (decimal, bool) GetCellVoltLimPower(BindingContext bctx)
		=> bctx?.ControlDischarge?.Setup is { } setup ? (setup.CellVoltLimPower, true) : default;
	private static void SetCellVoltLimPower(BindingContext bctx, decimal value)
	{
		if (bctx?.ControlDischarge?.Setup is { } setup) setup.CellVoltLimPower = value;
	}
	private static object CellVoltLimPowerSource(BindingContext tsrc)
		=> tsrc;
	private static object CellVoltLimPowerControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	/// <summary>
	/// Requires both the context and ControlDischarge to be non-null and returns Setup.
	/// </summary>
	private static object CellVoltLimPowerSetup(BindingContext bctx)
		=> bctx.ControlDischarge.Setup;

	/// <summary>
	/// Another Status flag; a missing Status or ControlDischarge gives (false, false).
	/// </summary>
	private static (bool, bool) GetHasShuntVoltLo(BindingContext bctx)
		=> bctx?.ControlDischarge?.Status is { } status ? (status.hasShuntVoltLo, true) : default;
	private static void SetHasShuntVoltLo(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge?.Status is { } status) status.hasShuntVoltLo = value;
	}
	private static object HasShuntVoltLoSource(BindingContext tsrc)
		=> tsrc;
	private static object HasShuntVoltLoControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	private static object HasShuntVoltLoStatus(BindingContext bctx)
		=> bctx.ControlDischarge.Status;

	private static (bool, bool) GetHighlightShuntVoltLo(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.HighlightShuntVoltLo, true) : default;
	private static void SetHighlightShuntVoltLo(BindingContext bctx, bool value)
	{
		if (bctx?.ControlDischarge is { } model) model.HighlightShuntVoltLo = value;
	}
	private static object HighlightShuntVoltLoSource(BindingContext tsrc)
		=> tsrc;
	private static object HighlightShuntVoltLoControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	/// <summary>
	/// Identical to the first two ShowNumpadCommand getters.
	/// </summary>
	private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadCommand3(BindingContext bctx)
		=> bctx is not null ? (bctx.ShowNumpadCommand, true) : default;
	private static object ShowNumpadCommand3Source(BindingContext tsrc)
		=> tsrc;

	private static (bool, bool) GetIsEdit3(BindingContext bctx)
		=> bctx is not null ? (bctx.IsEdit, true) : default;
	private static void SetIsEdit3(BindingContext bctx, bool value)
	{
		if (bctx is not null) bctx.IsEdit = value;
	}
	private static object IsEdit3Source(BindingContext tsrc)
		=> tsrc;

	/// <summary>
	/// Decimal read from Setup, falling back to (0m, false) when any step is null.
	/// </summary>
	private static (decimal, bool) GetShuntVoltLo(BindingContext bctx)
		=> bctx?.ControlDischarge?.Setup is { } setup ? (setup.ShuntVoltLo, true) : default;
	private static void SetShuntVoltLo(BindingContext bctx, decimal value)
	{
		if (bctx?.ControlDischarge?.Setup is { } setup) setup.ShuntVoltLo = value;
	}
	private static object ShuntVoltLoSource(BindingContext tsrc)
		=> tsrc;
	private static object ShuntVoltLoControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;
	private static object ShuntVoltLoSetup(BindingContext bctx)
		=> bctx.ControlDischarge.Setup;

	/// <summary>
	/// ShuntVolt is a string on ControlDischarge, so the default tuple is (null, false); a resolved
	/// model whose ShuntVolt is null gives (null, true), and the flag is what tells the two apart.
	/// </summary>
	private static (string, bool) GetShuntVolt(BindingContext bctx)
		=> bctx?.ControlDischarge is { } model ? (model.ShuntVolt, true) : default;
	/// <summary>
	/// Assigns the string as given, null included, whenever ControlDischarge is present.
	/// </summary>
	private static void SetShuntVolt(BindingContext bctx, string value)
	{
		if (bctx?.ControlDischarge is { } model) model.ShuntVolt = value;
	}
	private static object ShuntVoltSource(BindingContext tsrc)
		=> tsrc;
	private static object ShuntVoltControlDischarge(BindingContext? bctx)
		=> bctx.ControlDischarge;

	/// <summary>
	/// Fourth IsEdit getter, with the same body as GetIsEdit2 and GetIsEdit3.
	/// </summary>
	private static (bool, bool) GetIsEdit4(BindingContext bctx)
		=> bctx is not null ? (bctx.IsEdit, true) : default;
	private static void SetIsEdit4(BindingContext bctx, bool value)
	{
		if (bctx is not null) bctx.IsEdit = value;
	}
	private static object IsEdit4Source(BindingContext tsrc)
		=> tsrc;

	/// <summary>
	/// Reads a flag through Setup and returns (false, false) if either ControlDischarge or Setup is
	/// null.
	/// </summary>
	private static (bool, bool) GetMonitorShuntVoltLo(BindingContext bctx)
		=> bctx?.ControlDischarge?.Setup is { } setup ? (setup.MonitorShuntVoltLo, true) : default;
}
