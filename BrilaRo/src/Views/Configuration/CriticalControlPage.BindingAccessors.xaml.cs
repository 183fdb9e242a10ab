/*
 * Typed read and write helpers over CriticalControlPageViewModel, each reaching one property
 * either on the view model itself or on its CriticalSetup object. Each Watch method returns a
 * pair: the property value with true when every object along the path is present, or the tuple
 * default (default value, false) when the view model or CriticalSetup is null. Each Set method
 * writes the value only when the same path resolves and otherwise does nothing, so a missing
 * object never throws on write. Each GetBindingContext method returns an object along a path: the
 * view model, or for nested paths also CriticalSetup. Commands have only a Watch method, so they
 * can be read but never assigned here.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{

    /// <summary>
    /// The second item of the pair tells a real false apart from a missing source: a null view
    /// model gives (false, false), while a present one with IsMenuVisible false gives (false,
    /// true).
    /// </summary>
    private static ValueTuple<bool, bool> WatchIsMenuVisible(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.IsMenuVisible, true) : default;
    /// <summary>
    /// A null view model makes the write a no-op rather than an exception, matching the false flag
    /// WatchIsMenuVisible reports for that case.
    /// </summary>
    private static void SetIsMenuVisible(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.IsMenuVisible = value; }

    /// <summary>
    /// Returns its argument unchanged, so for top-level properties the object holding the property
    /// and the view model are the same.
    /// </summary>
    private static object GetBindingContext(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// With a null view model the result is (null, false); with a present view model whose
    /// StatusMessage is null it is (null, true), so only the flag shows whether the path resolved.
    /// </summary>
    private static ValueTuple<string, bool> WatchStatusMessage(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.StatusMessage, true) : default;
    private static void SetStatusMessage(CriticalControlPageViewModel viewModel, string value) { if (viewModel != null) viewModel.StatusMessage = value; }

    private static object GetBindingContext2(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// The flag is true whenever the view model is present, whatever StatusResult holds; it is
    /// false only when the view model is null.
    /// </summary>
    private static ValueTuple<ResultType, bool> WatchStatusResult(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.StatusResult, true) : default;
    private static void SetStatusResult(CriticalControlPageViewModel viewModel, ResultType value) { if (viewModel != null) viewModel.StatusResult = value; }

    private static object GetBindingContext3(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<bool, bool> WatchAllowEdit(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.AllowEdit, true) : default;
    private static void SetAllowEdit(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.AllowEdit = value; }

    private static object GetBindingContext4(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<bool, bool> WatchIsEdit(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.IsEdit, true) : default;
    private static void SetIsEdit(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.IsEdit = value; }

    private static object GetBindingContext5(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Read only: no matching setter exists, so the command object can be fetched but not replaced
    /// through these helpers.
    /// </summary>
    private static ValueTuple<IRelayCommand, bool> WatchEditCommand(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.EditCommand, true) : default;

    private static object GetBindingContext6(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<bool, bool> WatchDeviceConnected(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.DeviceConnected, true) : default;
    private static void SetDeviceConnected(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.DeviceConnected = value; }

    private static object GetBindingContext7(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// When the view model is null the pair is (DateTime.MinValue, false), since that is the
    /// default DateTime.
    /// </summary>
    private static ValueTuple<DateTime, bool> WatchDeviceTime(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.DeviceTime, true) : default;
    private static void SetDeviceTime(CriticalControlPageViewModel viewModel, DateTime value) { if (viewModel != null) viewModel.DeviceTime = value; }

    private static object GetBindingContext8(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Two-level path: the pattern match both checks CriticalSetup for null and captures it once,
    /// so a view model without a setup yields (DateTime.MinValue, false) instead of throwing.
    /// </summary>
    private static ValueTuple<DateTime, bool> WatchSetupRxTime(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.SetupRxTime, true) : default;
    /// <summary>
    /// Writes reach the CriticalSetup object, not the view model; if CriticalSetup is null the
    /// value is dropped.
    /// </summary>
    private static void SetSetupRxTime(CriticalControlPageViewModel viewModel, DateTime value) { if (viewModel?.CriticalSetup is { } setup) setup.SetupRxTime = value; }

    private static object GetBindingContext9(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Together with GetBindingContext9 this gives both objects on the path
    /// viewModel.CriticalSetup.SetupRxTime, the view model first and then CriticalSetup.
    /// </summary>
    private static object GetBindingContext10(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    /// <summary>
    /// Same read as WatchIsEdit, WatchIsEdit3, WatchIsEdit4 and WatchIsEdit5; every numbered
    /// variant reads and writes the one IsEdit property.
    /// </summary>
    private static ValueTuple<bool, bool> WatchIsEdit2(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.IsEdit, true) : default;
    private static void SetIsEdit2(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.IsEdit = value; }

    private static object GetBindingContext11(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Returns the asynchronous save command; like the other commands it has no setter.
    /// </summary>
    private static ValueTuple<IAsyncRelayCommand, bool> WatchSaveCommand(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.SaveCommand, true) : default;

    private static object GetBindingContext12(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<IRelayCommand, bool> WatchUndoCommand(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.UndoCommand, true) : default;

    private static object GetBindingContext13(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<IRelayCommand, bool> WatchDefaultCommand(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.DefaultCommand, true) : default;

    private static object GetBindingContext14(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// A view model with no CriticalSetup gives (false, false), a setup with IsBattOkState false
    /// gives (false, true).
    /// </summary>
    private static ValueTuple<bool, bool> WatchIsBattOkState(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.IsBattOkState, true) : default;
    private static void SetIsBattOkState(CriticalControlPageViewModel viewModel, bool value) { if (viewModel?.CriticalSetup is { } setup) setup.IsBattOkState = value; }

    private static object GetBindingContext15(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Second object on the path to IsBattOkState, following GetBindingContext15 which yields the
    /// view model.
    /// </summary>
    private static object GetBindingContext16(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    private static ValueTuple<string, bool> WatchIsOnStateText(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.IsOnStateText, true) : default;
    private static void SetIsOnStateText(CriticalControlPageViewModel viewModel, string value) { if (viewModel?.CriticalSetup is { } setup) setup.IsOnStateText = value; }

    private static object GetBindingContext17(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext18(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    /// <summary>
    /// The command is typed by PickerListType, so whatever executes it supplies a value of that
    /// type as the parameter.
    /// </summary>
    private static ValueTuple<IRelayCommand<PickerListType>, bool> WatchOpenPickerCommand(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.OpenPickerCommand, true) : default;

    private static object GetBindingContext19(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<bool, bool> WatchIsEdit3(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.IsEdit, true) : default;
    private static void SetIsEdit3(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.IsEdit = value; }

    private static object GetBindingContext20(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// When CriticalSetup is missing the value is default(ControlModes), the enum value backed by
    /// zero, paired with false.
    /// </summary>
    private static ValueTuple<ControlModes, bool> WatchControlMode(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.ControlMode, true) : default;
    private static void SetControlMode(CriticalControlPageViewModel viewModel, ControlModes value) { if (viewModel?.CriticalSetup is { } setup) setup.ControlMode = value; }

    private static object GetBindingContext21(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext22(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    private static ValueTuple<bool, bool> WatchHasCellsInVoltLo(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.HasCellsInVoltLo, true) : default;
    private static void SetHasCellsInVoltLo(CriticalControlPageViewModel viewModel, bool value) { if (viewModel?.CriticalSetup is { } setup) setup.HasCellsInVoltLo = value; }

    private static object GetBindingContext23(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext24(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    private static ValueTuple<bool, bool> WatchHighlightLoCellVolt(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.HighlightLoCellVolt, true) : default;
    private static void SetHighlightLoCellVolt(CriticalControlPageViewModel viewModel, bool value) { if (viewModel?.CriticalSetup is { } setup) setup.HighlightLoCellVolt = value; }

    private static object GetBindingContext25(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext26(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    /// <summary>
    /// The command is typed by NumPadListType, so whatever executes it supplies a value of that
    /// type as the parameter.
    /// </summary>
    private static ValueTuple<IRelayCommand<NumPadListType>, bool> WatchShowNumpadCommand(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.ShowNumpadCommand, true) : default;

    private static object GetBindingContext27(CriticalControlPageViewModel viewModel) => viewModel;

    private static ValueTuple<bool, bool> WatchIsEdit4(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.IsEdit, true) : default;
    private static void SetIsEdit4(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.IsEdit = value; }

    private static object GetBindingContext28(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// A missing view model or setup gives (0m, false); a setup whose CellVoltLo is 0 gives (0m,
    /// true), so the flag, not the number, shows which case applies.
    /// </summary>
    private static ValueTuple<decimal, bool> WatchCellVoltLo(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.CellVoltLo, true) : default;
    /// <summary>
    /// The decimal is stored as given, with no range check here.
    /// </summary>
    private static void SetCellVoltLo(CriticalControlPageViewModel viewModel, decimal value) { if (viewModel?.CriticalSetup is { } setup) setup.CellVoltLo = value; }

    private static object GetBindingContext29(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext30(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    /// <summary>
    /// Text and numeric forms of the low cell voltage are read through separate helpers; nothing
    /// here keeps MinCellVoltText and CellVoltLo in step.
    /// </summary>
    private static ValueTuple<string, bool> WatchMinCellVoltText(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.MinCellVoltText, true) : default;
    private static void SetMinCellVoltText(CriticalControlPageViewModel viewModel, string value) { if (viewModel?.CriticalSetup is { } setup) setup.MinCellVoltText = value; }

    private static object GetBindingContext31(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext32(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    private static ValueTuple<bool, bool> WatchIsEdit5(CriticalControlPageViewModel viewModel) => viewModel != null ? (viewModel.IsEdit, true) : default;
    private static void SetIsEdit5(CriticalControlPageViewModel viewModel, bool value) { if (viewModel != null) viewModel.IsEdit = value; }

    private static object GetBindingContext33(CriticalControlPageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads the MonitorCellVoltLo flag from CriticalSetup; unlike the setup values above it, this
    /// and HighlightHiCellVolt sit on the setup, not the view model.
    /// </summary>
    private static ValueTuple<bool, bool> WatchMonitorCellVoltLo(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.MonitorCellVoltLo, true) : default;
    private static void SetMonitorCellVoltLo(CriticalControlPageViewModel viewModel, bool value) { if (viewModel?.CriticalSetup is { } setup) setup.MonitorCellVoltLo = value; }

    private static object GetBindingContext34(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext35(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    private static ValueTuple<bool, bool> WatchHasCellsInVoltHi(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.HasCellsInVoltHi, true) : default;
    /// <summary>
    /// Writes to HasCellsInVoltHi on CriticalSetup, dropped when the setup is missing, mirroring
    /// SetHasCellsInVoltLo.
    /// </summary>
    private static void SetHasCellsInVoltHi(CriticalControlPageViewModel viewModel, bool value) { if (viewModel?.CriticalSetup is { } setup) setup.HasCellsInVoltHi = value; }

    private static object GetBindingContext36(CriticalControlPageViewModel viewModel) => viewModel;

    private static object GetBindingContext37(CriticalControlPageViewModel viewModel) => viewModel.CriticalSetup;

    /// <summary>
    /// Has no Set counterpart and no context getter after it, so HighlightHiCellVolt can only be
    /// read through these helpers; a missing setup gives (false, false).
    /// </summary>
    private static ValueTuple<bool, bool> WatchHighlightHiCellVolt(CriticalControlPageViewModel viewModel) => viewModel?.CriticalSetup is { } setup ? (setup.HighlightHiCellVolt, true) : default;
}
