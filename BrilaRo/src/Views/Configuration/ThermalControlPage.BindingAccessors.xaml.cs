/*
 * Static accessor functions that read and write thermal control settings for the page, always
 * starting from a ThermalControlPageViewModel. Each getter returns a tuple whose second element is
 * true only when a value was actually read; otherwise it returns the tuple's default. Each setter
 * writes through to the same property and does nothing when the target object is absent. The
 * Source functions return the object on each step of the path, either the view model itself or its
 * ControlModel. The several IsEdit and ShowNumpad accessors in different regions all point at the
 * same single view model members.
 */
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Input;

namespace BrilaRo.Views.Configuration;

public partial class ThermalControlPage : PageBase
{
    /// <summary>
    /// Returns ControlModel as a plain object without casting it, so the caller gets whatever the
    /// view model currently holds, including null.
    /// </summary>
    private static object GetControlModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;

    #region Edit state of the case high temperature toggle
    /// <summary>
    /// Returns (false, false) when viewModel is null and (IsEdit, true) otherwise, so a caller can
    /// tell "not readable" apart from a real false value.
    /// </summary>
    private static (bool, bool) GetIsEditCaseHi(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    /// <summary>
    /// A null view model is skipped silently, so writing before a view model is assigned has no
    /// effect and raises no error.
    /// </summary>
    private static void SetIsEditCaseHi(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    /// <summary>
    /// IsEdit lives directly on the view model, so the view model is the only object on this path.
    /// </summary>
    private static object IsEditCaseHiSource(ThermalControlPageViewModel viewModel) => viewModel;
    #endregion

    #region Monitor high cell temperature
    /// <summary>
    /// The pattern match fails when viewModel is null, when ControlModel is null, or when
    /// ControlModel is not a ThermalControlModel. In all three cases the result is (false, false).
    /// A match with MonitorHiCellTemp set gives (true, true).
    /// </summary>
    private static (bool, bool) GetMonitorHiCellTemp(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.MonitorHiCellTemp, true) : default;

    /// <summary>
    /// Uses the same three-way pattern match as the getter, so a write is dropped whenever a read
    /// would have reported failure.
    /// </summary>
    private static void SetMonitorHiCellTemp(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.MonitorHiCellTemp = value;
    }

    /// <summary>
    /// The first step of the path is the view model, because it owns the ControlModel reference
    /// that the flag is read through.
    /// </summary>
    private static object MonitorHiCellTempViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// The second step is ControlModel. Unlike the getter, this reads viewModel.ControlModel
    /// directly, so the caller must pass a non-null view model.
    /// </summary>
    private static object MonitorHiCellTempModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Ambient temperature high flag
    /// <summary>
    /// The lowercase member hasAmbientTempHi is read as it stands. As with the other model getters,
    /// a missing or mistyped model yields (false, false).
    /// </summary>
    private static (bool, bool) GetHasAmbientTempHi(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.hasAmbientTempHi, true) : default;

    /// <summary>
    /// Writes hasAmbientTempHi only when ControlModel is a ThermalControlModel. Otherwise the value
    /// is discarded.
    /// </summary>
    private static void SetHasAmbientTempHi(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.hasAmbientTempHi = value;
    }

    private static object HasAmbientTempHiViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object HasAmbientTempHiModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Highlight high ambient temperature
    /// <summary>
    /// Reads HighlightHiAmbientTemp from the model, falling back to (false, false) when the model
    /// cannot be reached.
    /// </summary>
    private static (bool, bool) GetHighlightHiAmbientTemp(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.HighlightHiAmbientTemp, true) : default;

    private static void SetHighlightHiAmbientTemp(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.HighlightHiAmbientTemp = value;
    }

    private static object HighlightHiAmbientTempViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object HighlightHiAmbientTempModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region High ambient temperature numpad
    /// <summary>
    /// Returns the view model's single ShowNumpadCommand. The HeatGap and StopTimer regions and the
    /// StartTimer region return this same instance. Which value the numpad edits is decided by the
    /// NumPadListType argument given when the command runs, not here.
    /// </summary>
    private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadHiAmbient(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.ShowNumpadCommand, true);

    private static object ShowNumpadHiAmbientSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads the same IsEdit as the case-high accessors, so setting it through any region's setter
    /// changes what every IsEdit getter returns.
    /// </summary>
    private static (bool, bool) GetIsEditHiAmbient(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    private static void SetIsEditHiAmbient(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    private static object IsEditHiAmbientSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// For a decimal the failure result is (0m, false). A stored HiAmbientTemp of 0 therefore comes
    /// back as (0m, true), and only the flag distinguishes the two cases.
    /// </summary>
    private static (decimal, bool) GetHiAmbientTemp(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.HiAmbientTemp, true) : default;

    /// <summary>
    /// Stores the decimal unchanged. No range check or rounding is applied at this layer.
    /// </summary>
    private static void SetHiAmbientTemp(ThermalControlPageViewModel viewModel, decimal value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.HiAmbientTemp = value;
    }

    private static object HiAmbientTempViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Requires a non-null view model, because ControlModel is read without a null-conditional.
    /// </summary>
    private static object HiAmbientTempModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Heat high ambient gap numpad
    /// <summary>
    /// Same command instance as the other numpad getters. It returns (null, false) only for a null
    /// view model.
    /// </summary>
    private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadHeatGap(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.ShowNumpadCommand, true);

    private static object ShowNumpadHeatGapSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static (bool, bool) GetIsEditHeatGap(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    private static void SetIsEditHeatGap(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    private static object IsEditHeatGapSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads HeatHiAmbientGap as a decimal. The failure result is (0m, false), matching
    /// GetHiAmbientTemp.
    /// </summary>
    private static (decimal, bool) GetHeatHiAmbientGap(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.HeatHiAmbientGap, true) : default;

    /// <summary>
    /// Writes the gap only when the model is present. Nothing ties it to HiAmbientTemp here.
    /// </summary>
    private static void SetHeatHiAmbientGap(ThermalControlPageViewModel viewModel, decimal value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.HeatHiAmbientGap = value;
    }

    private static object HeatHiAmbientGapViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object HeatHiAmbientGapModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;

    /// <summary>
    /// For a string the failure result is (null, false). A reachable model whose HiAmbientTempText
    /// is null gives (null, true).
    /// </summary>
    private static (string, bool) GetHiAmbientTempText(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.HiAmbientTempText, true) : default;

    /// <summary>
    /// Writes the text property. HiAmbientTemp is not touched by this method, so any link between
    /// the two would have to come from the model itself.
    /// </summary>
    private static void SetHiAmbientTempText(ThermalControlPageViewModel viewModel, string value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.HiAmbientTempText = value;
    }

    private static object HiAmbientTempTextViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object HiAmbientTempTextModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Monitor high ambient temperature
    /// <summary>
    /// Another view onto the shared IsEdit flag, identical in behaviour to GetIsEditCaseHi.
    /// </summary>
    private static (bool, bool) GetIsEditMonitorHiAmbient(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    private static void SetIsEditMonitorHiAmbient(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    private static object IsEditMonitorHiAmbientSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads MonitorHiAmbient through the same null- and type-guarded pattern match as the other
    /// model flags.
    /// </summary>
    private static (bool, bool) GetMonitorHiAmbient(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.MonitorHiAmbient, true) : default;

    private static void SetMonitorHiAmbient(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.MonitorHiAmbient = value;
    }

    private static object MonitorHiAmbientViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object MonitorHiAmbientModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Cells in bypass
    /// <summary>
    /// Reads the lowercase hasCellsInBypass as it stands, returning (false, false) when the model
    /// is unavailable.
    /// </summary>
    private static (bool, bool) GetHasCellsInBypass(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.hasCellsInBypass, true) : default;

    private static void SetHasCellsInBypass(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.hasCellsInBypass = value;
    }

    private static object HasCellsInBypassViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object HasCellsInBypassModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;

    /// <summary>
    /// Reads HighlightInBypass. It shares the region with hasCellsInBypass but is an independent
    /// property, and neither accessor touches the other.
    /// </summary>
    private static (bool, bool) GetHighlightInBypass(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.HighlightInBypass, true) : default;

    private static void SetHighlightInBypass(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.HighlightInBypass = value;
    }

    private static object HighlightInBypassViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object HighlightInBypassModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Bypass maximum
    /// <summary>
    /// Returns the bypass maximum as text rather than a number. Failure yields (null, false).
    /// </summary>
    private static (string, bool) GetBypassMaxText(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.BypassMaxText, true) : default;

    private static void SetBypassMaxText(ThermalControlPageViewModel viewModel, string value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.BypassMaxText = value;
    }

    private static object BypassMaxTextViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object BypassMaxTextModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;

    /// <summary>
    /// Shares IsEdit with every other IsEdit accessor in this class.
    /// </summary>
    private static (bool, bool) GetIsEditMonitorInBypass(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    private static void SetIsEditMonitorInBypass(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    private static object IsEditMonitorInBypassSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads MonitorInBypass, giving (MonitorInBypass, true) when ControlModel is a
    /// ThermalControlModel and (false, false) otherwise.
    /// </summary>
    private static (bool, bool) GetMonitorInBypass(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.MonitorInBypass, true) : default;

    private static void SetMonitorInBypass(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.MonitorInBypass = value;
    }

    private static object MonitorInBypassViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object MonitorInBypassModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Stop timer interval
    /// <summary>
    /// Returns the shared ShowNumpadCommand, the same object the ambient and gap regions hand out.
    /// </summary>
    private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadStopTimer(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.ShowNumpadCommand, true);

    private static object ShowNumpadStopTimerSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static (bool, bool) GetIsEditStopTimer(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    private static void SetIsEditStopTimer(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    private static object IsEditStopTimerSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// For a uint the failure result is (0u, false). The interval cannot be negative, and a stored
    /// 0 is reported as (0u, true).
    /// </summary>
    private static (uint, bool) GetStopTimerIntervalCool(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.StopTimerIntervalCool, true) : default;

    /// <summary>
    /// Stores the uint as given. Any lower or upper bound would have to come from the model or the
    /// caller.
    /// </summary>
    private static void SetStopTimerIntervalCool(ThermalControlPageViewModel viewModel, uint value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.StopTimerIntervalCool = value;
    }

    private static object StopTimerIntervalCoolViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object StopTimerIntervalCoolModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Start timer interval
    /// <summary>
    /// The same numpad command again. The start and stop timer regions are separated only by the
    /// argument passed when executing it.
    /// </summary>
    private static (IRelayCommand<NumPadListType>, bool) GetShowNumpadStartTimer(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.ShowNumpadCommand, true);

    private static object ShowNumpadStartTimerSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static (bool, bool) GetIsEditStartTimer(ThermalControlPageViewModel viewModel)
        => viewModel is null ? default : (viewModel.IsEdit, true);

    private static void SetIsEditStartTimer(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel is not null)
            viewModel.IsEdit = value;
    }

    private static object IsEditStartTimerSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads StartTimerIntervalCool with the same uint default behaviour as
    /// GetStopTimerIntervalCool.
    /// </summary>
    private static (uint, bool) GetStartTimerIntervalCool(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.StartTimerIntervalCool, true) : default;

    private static void SetStartTimerIntervalCool(ThermalControlPageViewModel viewModel, uint value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.StartTimerIntervalCool = value;
    }

    private static object StartTimerIntervalCoolViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    private static object StartTimerIntervalCoolModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion

    #region Heating state
    /// <summary>
    /// Reads IsOnStateHeat from the model, returning (false, false) when the view model or a
    /// ThermalControlModel is missing.
    /// </summary>
    private static (bool, bool) GetIsOnStateHeat(ThermalControlPageViewModel viewModel)
        => viewModel?.ControlModel is ThermalControlModel model ? (model.IsOnStateHeat, true) : default;

    /// <summary>
    /// Writes IsOnStateHeat only through a ThermalControlModel. Any other or null ControlModel
    /// leaves state unchanged.
    /// </summary>
    private static void SetIsOnStateHeat(ThermalControlPageViewModel viewModel, bool value)
    {
        if (viewModel?.ControlModel is ThermalControlModel model)
            model.IsOnStateHeat = value;
    }

    private static object IsOnStateHeatViewModelSource(ThermalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Like every ModelSource function, this dereferences viewModel directly, so it must only be
    /// called with a non-null view model.
    /// </summary>
    private static object IsOnStateHeatModelSource(ThermalControlPageViewModel viewModel) => viewModel.ControlModel;
    #endregion
}
