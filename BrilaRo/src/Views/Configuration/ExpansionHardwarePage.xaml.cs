/*
 * Static accessors read and write properties of an ExpansionHardwarePageViewModel, some directly
 * and some through one nested object (StatusIconsViewModel, ExpansionSetup, SelectedTemplate or
 * SelectedNeoPixel). Each getter returns a tuple whose second item is true only when every object
 * on the path was non-null; otherwise it returns the tuple's default. Each setter writes only when
 * the same path resolves and otherwise does nothing. The methods ending in Source return the view
 * model itself, and the methods named after a nested object return that object, for the paths that
 * have one. Several entries read and write the same view-model property under different names.
 */
using System;
using System.Collections.Generic;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using BrilaRo.Base;
using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Input;

namespace BrilaRo.Views.Configuration;

public partial class ExpansionHardwarePage : PageBase
{
    /// <summary>
    /// On a null view model this returns default, which is (false, false), so the second item is
    /// what tells a missing source apart from IsMenuVisible being false.
    /// </summary>
    private static (bool, bool) GetIsMenuVisible(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.IsMenuVisible, true) : default;

    /// <summary>
    /// A null view model makes the write a silent no-op: no exception is thrown and the value is
    /// dropped.
    /// </summary>
    private static void SetIsMenuVisible(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.IsMenuVisible = value;
    }

    /// <summary>
    /// Returns the root object the getter reads from, or null when there is none.
    /// </summary>
    private static object IsMenuVisibleSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Both the view model and its StatusIconsViewModel must be non-null; if either is null the
    /// result is (null, false), so a real null title comes back as (null, true) instead.
    /// </summary>
    private static (string, bool) GetSubItemTitle(ExpansionHardwarePageViewModel viewModel)
        => viewModel?.StatusIconsViewModel is { } statusIcons ? (statusIcons.SubItemTitle, true) : default;

    private static void SetSubItemTitle(ExpansionHardwarePageViewModel viewModel, string value)
    {
        // The pattern match captures StatusIconsViewModel once, so the assignment uses the same
        // instance that was null-checked.
        if (viewModel?.StatusIconsViewModel is { } statusIcons)
            statusIcons.SubItemTitle = value;
    }

    private static object SubItemTitleSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Returns the intermediate object on this two-step path; it reads the property directly, so it
    /// needs a non-null view model.
    /// </summary>
    private static object SubItemTitleStatusIcons(ExpansionHardwarePageViewModel viewModel) => viewModel.StatusIconsViewModel;

    /// <summary>
    /// A null StatusMessage on a present view model yields (null, true), while a missing view model
    /// yields (null, false).
    /// </summary>
    private static (string, bool) GetStatusMessage(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.StatusMessage, true) : default;

    private static void SetStatusMessage(ExpansionHardwarePageViewModel viewModel, string value)
    {
        if (viewModel != null)
            viewModel.StatusMessage = value;
    }

    private static object StatusMessageSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// The fallback tuple holds default(ResultType), which is the enum member with value zero,
    /// paired with false.
    /// </summary>
    private static (ResultType, bool) GetStatusResult(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.StatusResult, true) : default;

    private static void SetStatusResult(ExpansionHardwarePageViewModel viewModel, ResultType value)
    {
        if (viewModel != null)
            viewModel.StatusResult = value;
    }

    private static object StatusResultSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    private static (bool, bool) GetAllowEdit(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.AllowEdit, true) : default;

    private static void SetAllowEdit(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.AllowEdit = value;
    }

    private static object AllowEditSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads the same IsEdit property that the ForButtons, ForTemplate and ForNeoPixel entries
    /// below also read and write.
    /// </summary>
    private static (bool, bool) GetIsEdit(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.IsEdit, true) : default;

    private static void SetIsEdit(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.IsEdit = value;
    }

    private static object IsEditSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Command entries have only a getter and a source; nothing here replaces the command object.
    /// </summary>
    private static (IRelayCommand, bool) GetEditCommand(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.EditCommand, true) : default;

    private static object EditCommandSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    private static (bool, bool) GetDeviceConnected(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.DeviceConnected, true) : default;

    private static void SetDeviceConnected(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.DeviceConnected = value;
    }

    private static object DeviceConnectedSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// With no view model the first item is default(DateTime), which is DateTime.MinValue, paired
    /// with false.
    /// </summary>
    private static (DateTime, bool) GetDeviceTime(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.DeviceTime, true) : default;

    private static void SetDeviceTime(ExpansionHardwarePageViewModel viewModel, DateTime value)
    {
        if (viewModel != null)
            viewModel.DeviceTime = value;
    }

    private static object DeviceTimeSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Resolves through ExpansionSetup, so a present view model with a null ExpansionSetup also
    /// gives (DateTime.MinValue, false).
    /// </summary>
    private static (DateTime, bool) GetSetupRxTime(ExpansionHardwarePageViewModel viewModel)
        => viewModel?.ExpansionSetup is { } setup ? (setup.SetupRxTime, true) : default;

    private static void SetSetupRxTime(ExpansionHardwarePageViewModel viewModel, DateTime value)
    {
        if (viewModel?.ExpansionSetup is { } setup)
            setup.SetupRxTime = value;
    }

    private static object SetupRxTimeSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Returns ExpansionSetup, the middle step of the SetupRxTime path, read directly from the view
    /// model.
    /// </summary>
    private static object SetupRxTimeExpansionSetup(ExpansionHardwarePageViewModel viewModel) => viewModel.ExpansionSetup;

    private static (bool, bool) GetIsEditForButtons(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.IsEdit, true) : default;

    /// <summary>
    /// Writes the shared IsEdit property, so a value set here is also seen by GetIsEdit and the
    /// other IsEdit getters.
    /// </summary>
    private static void SetIsEditForButtons(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.IsEdit = value;
    }

    private static object IsEditForButtonsSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// SaveCommand is an asynchronous command; it is returned as is, without being started.
    /// </summary>
    private static (IAsyncRelayCommand, bool) GetSaveCommand(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.SaveCommand, true) : default;

    private static object SaveCommandSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    private static (IRelayCommand, bool) GetUndoCommand(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.UndoCommand, true) : default;

    private static object UndoCommandSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    private static (IRelayCommand, bool) GetDefaultCommand(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.DefaultCommand, true) : default;

    private static object DefaultCommandSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// The command takes a KeyValuePair of ExtensionTemplateOptions and string as its parameter,
    /// the same pair type as SelectedTemplate.
    /// </summary>
    private static (IAsyncRelayCommand<KeyValuePair<ExtensionTemplateOptions, string>>, bool) GetOpenPickerETOCommand(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.OpenPickerETOCommand, true) : default;

    private static object OpenPickerETOCommandSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// SelectedTemplate is a KeyValuePair struct, so the value is never null; the fallback pairs a
    /// default key and null Value with false.
    /// </summary>
    private static (KeyValuePair<ExtensionTemplateOptions, string>, bool) GetSelectedTemplate(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.SelectedTemplate, true) : default;

    /// <summary>
    /// KeyValuePair has no settable members, so the whole pair is replaced rather than just its key
    /// or value.
    /// </summary>
    private static void SetSelectedTemplate(ExpansionHardwarePageViewModel viewModel, KeyValuePair<ExtensionTemplateOptions, string> value)
    {
        if (viewModel != null)
            viewModel.SelectedTemplate = value;
    }

    private static object SelectedTemplateSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    private static (bool, bool) GetIsEditForTemplate(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.IsEdit, true) : default;

    private static void SetIsEditForTemplate(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.IsEdit = value;
    }

    private static object IsEditForTemplateSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Only the view model is checked; the pair is a struct, but its Value string may still be null
    /// while the flag is true.
    /// </summary>
    private static (string, bool) GetSelectedTemplateValue(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.SelectedTemplate.Value, true) : default;

    private static object SelectedTemplateValueSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Returns the pair as object, which boxes a copy of the struct, so later changes to
    /// SelectedTemplate do not change the returned object.
    /// </summary>
    private static object SelectedTemplateValueTemplate(ExpansionHardwarePageViewModel viewModel) => viewModel.SelectedTemplate;

    /// <summary>
    /// RemoteLedVisible is also read and written by the ForNeoPixel entries below.
    /// </summary>
    private static (bool, bool) GetRemoteLedVisible(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.RemoteLedVisible, true) : default;

    private static void SetRemoteLedVisible(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.RemoteLedVisible = value;
    }

    private static object RemoteLedVisibleSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// The NeoPixel picker command takes a KeyValuePair of NeoPixelExtStatusModes and string, the
    /// same type as SelectedNeoPixel.
    /// </summary>
    private static (IAsyncRelayCommand<KeyValuePair<NeoPixelExtStatusModes, string>>, bool) GetOpenPickerNPESMCommand(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.OpenPickerNPESMCommand, true) : default;

    private static object OpenPickerNPESMCommandSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Same struct behaviour as SelectedTemplate: the fallback is a default pair with a null Value
    /// and false.
    /// </summary>
    private static (KeyValuePair<NeoPixelExtStatusModes, string>, bool) GetSelectedNeoPixel(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.SelectedNeoPixel, true) : default;

    private static void SetSelectedNeoPixel(ExpansionHardwarePageViewModel viewModel, KeyValuePair<NeoPixelExtStatusModes, string> value)
    {
        if (viewModel != null)
            viewModel.SelectedNeoPixel = value;
    }

    private static object SelectedNeoPixelSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Another name for IsEdit; writes through it change the same flag used by the template and
    /// button entries.
    /// </summary>
    private static (bool, bool) GetIsEditForNeoPixel(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.IsEdit, true) : default;

    private static void SetIsEditForNeoPixel(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.IsEdit = value;
    }

    private static object IsEditForNeoPixelSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads the same RemoteLedVisible property as GetRemoteLedVisible, under a separate name.
    /// </summary>
    private static (bool, bool) GetRemoteLedVisibleForNeoPixel(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.RemoteLedVisible, true) : default;

    private static void SetRemoteLedVisibleForNeoPixel(ExpansionHardwarePageViewModel viewModel, bool value)
    {
        if (viewModel != null)
            viewModel.RemoteLedVisible = value;
    }

    private static object RemoteLedVisibleForNeoPixelSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Reads the Value half of the pair; with no view model it returns (null, false).
    /// </summary>
    private static (string, bool) GetSelectedNeoPixelValue(ExpansionHardwarePageViewModel viewModel)
        => viewModel != null ? (viewModel.SelectedNeoPixel.Value, true) : default;

    private static object SelectedNeoPixelValueSource(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Boxes the current SelectedNeoPixel pair; the returned object is a copy and does not follow
    /// later assignments.
    /// </summary>
    private static object SelectedNeoPixelValuePair(ExpansionHardwarePageViewModel viewModel) => viewModel.SelectedNeoPixel;

    /// <summary>
    /// FeatureOut1 lives on ExpansionSetup, so both the view model and ExpansionSetup must be
    /// non-null for (value, true).
    /// </summary>
    private static (ExpansionFeatureModel<RelayAssignments>, bool) GetFeatureOut1(ExpansionHardwarePageViewModel viewModel)
        => viewModel?.ExpansionSetup is { } setup ? (setup.FeatureOut1, true) : default;

    private static void SetFeatureOut1(ExpansionHardwarePageViewModel viewModel, ExpansionFeatureModel<RelayAssignments> value)
    {
        // When ExpansionSetup is null the new feature model is discarded.
        if (viewModel?.ExpansionSetup is { } setup)
            setup.FeatureOut1 = value;
    }

    private static object FeatureOut1Source(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Returns ExpansionSetup, the middle step of the FeatureOut1 path; it needs a non-null view
    /// model.
    /// </summary>
    private static object FeatureOut1ExpansionSetup(ExpansionHardwarePageViewModel viewModel) => viewModel.ExpansionSetup;

    /// <summary>
    /// Same two-step rules as FeatureOut1, applied to the second feature output.
    /// </summary>
    private static (ExpansionFeatureModel<RelayAssignments>, bool) GetFeatureOut2(ExpansionHardwarePageViewModel viewModel)
        => viewModel?.ExpansionSetup is { } setup ? (setup.FeatureOut2, true) : default;

    private static void SetFeatureOut2(ExpansionHardwarePageViewModel viewModel, ExpansionFeatureModel<RelayAssignments> value)
    {
        if (viewModel?.ExpansionSetup is { } setup)
            setup.FeatureOut2 = value;
    }

    private static object FeatureOut2Source(ExpansionHardwarePageViewModel viewModel) => viewModel;

    /// <summary>
    /// Returns ExpansionSetup, the middle step of the FeatureOut2 path; it needs a non-null view
    /// model.
    /// </summary>
    private static object FeatureOut2ExpansionSetup(ExpansionHardwarePageViewModel viewModel) => viewModel.ExpansionSetup;

    /// <summary>
    /// Same two-step rules as FeatureOut1 and FeatureOut2, applied to FeatureOut3; it returns
    /// (null, false) when either object on the path is null.
    /// </summary>
    private static (ExpansionFeatureModel<RelayAssignments>, bool) GetFeatureOut3(ExpansionHardwarePageViewModel viewModel)
        => viewModel?.ExpansionSetup is { } setup ? (setup.FeatureOut3, true) : default;
}
