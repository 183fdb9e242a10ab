/*
 * Keeps the expansion hardware page's pickers and its view model in step. Each picker's change
 * handler casts BindingContext to ExpansionHardwarePageViewModel and writes the chosen
 * PickerItem's Value into the matching Feature property of ExpansionSetup; this covers ten Out
 * pickers, six In pickers and two AIN pickers. Each Emp property reads that same Feature property
 * back as an object. No field holds state, and every read and write goes through BindingContext.
 * So BindingContext must hold an ExpansionHardwarePageViewModel with a non-null ExpansionSetup
 * before any handler fires or any Emp property is read.
 */
using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;
using Garlelio.Data.Models;

namespace BrilaRo.Views.Configuration;

public partial class ExpansionHardwarePage : PageBase
{
    /// <summary>
    /// InitializeComponent loads the page markup and assigns the named pickers, such as
    /// ExpansionOut1RelayPickerItem, that every handler below reads. It has to run before any
    /// selection event can be handled.
    /// </summary>
    public ExpansionHardwarePage()
    {
        InitializeComponent();
    }

    #region Out1 Relay
    /// <summary>
    /// Reads the named picker field rather than the sender argument. If SelectedItem is null, for
    /// example when SelectedIndex is -1, reading Value from it throws rather than clearing
    /// FeatureOut1. The handler therefore relies on an item being selected whenever it fires.
    /// </summary>
    private void ExpansionOut1RelayPickerItem_SelectedIndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut1 = ((PickerItem)ExpansionOut1RelayPickerItem.SelectedItem).Value;
    }

    /// <summary>
    /// Evaluated on every read with no caching, so it always reflects the current FeatureOut1 in
    /// ExpansionSetup, including values set by other code. Nothing in the getter raises a change
    /// notification.
    /// </summary>
    public object EmpOut1Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut1;

    #endregion

    #region Out2 Relay
    /// <summary>
    /// Same write-through as Out1, except that the handler name ends in IndexChanged instead of
    /// SelectedIndexChanged. The markup that attaches these events must use the exact name each
    /// method carries, so renaming one needs the matching change there.
    /// </summary>
    private void ExpansionOut2RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut2 = ((PickerItem)ExpansionOut2RelayPickerItem.SelectedItem).Value;
    }

    /// <summary>
    /// Example: picking an Out2 item whose Value is 3 sets FeatureOut2 to 3, and a later read of
    /// EmpOut2Relay returns that 3, typed as object.
    /// </summary>
    public object EmpOut2Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut2;
    #endregion

    #region Out3 Relay
    private void ExpansionOut3RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut3 = ((PickerItem)ExpansionOut3RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut3Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut3;
    #endregion

    #region Out4 Relay
    private void ExpansionOut4RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut4 = ((PickerItem)ExpansionOut4RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut4Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut4;
    #endregion

    #region Out5 Relay
    private void ExpansionOut5RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut5 = ((PickerItem)ExpansionOut5RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut5Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut5;
    #endregion

    #region Out6 Relay
    private void ExpansionOut6RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut6 = ((PickerItem)ExpansionOut6RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut6Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut6;
    #endregion

    #region Out7 Relay
    private void ExpansionOut7RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut7 = ((PickerItem)ExpansionOut7RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut7Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut7;

    #endregion

    #region Out8 Relay
    private void ExpansionOut8RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut8 = ((PickerItem)ExpansionOut8RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut8Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut8;
    #endregion

    #region Out9 Relay
    private void ExpansionOut9RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut9 = ((PickerItem)ExpansionOut9RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut9Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut9;
    #endregion

    #region Out10 Relay
    /// <summary>
    /// Out10 is the last of the ten outputs. Each region from Out1 to Out10 touches only its own
    /// Feature property, so a selection on one picker never changes another output's setting.
    /// </summary>
    private void ExpansionOut10RelayPickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut10 = ((PickerItem)ExpansionOut10RelayPickerItem.SelectedItem).Value;
    }

    public object EmpOut10Relay =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureOut10;
    #endregion

    #region In1
    /// <summary>
    /// The In pickers follow the same pattern as the outputs, writing to FeatureIn1 through
    /// FeatureIn6. As with Out1, this first input handler uses the SelectedIndexChanged suffix,
    /// while In2 to In6 use IndexChanged.
    /// </summary>
    private void ExpansionIn1PickerItem_SelectedIndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn1 = ((PickerItem)ExpansionIn1PickerItem.SelectedItem).Value;
    }

    public object EmpIn1 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn1;
    #endregion

    #region In2
    private void ExpansionIn2PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn2 = ((PickerItem)ExpansionIn2PickerItem.SelectedItem).Value;
    }

    public object EmpIn2 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn2;

    #endregion

    #region In3
    private void ExpansionIn3PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn3 = ((PickerItem)ExpansionIn3PickerItem.SelectedItem).Value;
    }

    public object EmpIn3 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn3;
    #endregion

    #region In4
    private void ExpansionIn4PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn4 = ((PickerItem)ExpansionIn4PickerItem.SelectedItem).Value;
    }

    public object EmpIn4 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn4;
    #endregion

    #region In5
    private void ExpansionIn5PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn5 = ((PickerItem)ExpansionIn5PickerItem.SelectedItem).Value;
    }

    public object EmpIn5 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn5;
    #endregion

    #region In6
    private void ExpansionIn6PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn6 = ((PickerItem)ExpansionIn6PickerItem.SelectedItem).Value;
    }

    public object EmpIn6 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureIn6;
    #endregion

    #region AIN1
    /// <summary>
    /// AIN1 and AIN2 close the set with the same write-through, storing the picker item's Value in
    /// FeatureAIN1 and FeatureAIN2 respectively.
    /// </summary>
    private void ExpansionAIN1PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureAIN1 = ((PickerItem)ExpansionAIN1PickerItem.SelectedItem).Value;
    }

    public object EmpAIN1 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureAIN1;
    #endregion

    #region AIN2
    private void ExpansionAIN2PickerItem_IndexChanged(object sender, EventArgs e)
    {
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureAIN2 = ((PickerItem)ExpansionAIN2PickerItem.SelectedItem).Value;
    }

    /// <summary>
    /// Like every Emp property, this reads the value through BindingContext at the moment of the
    /// call. Reading it before the view model is assigned throws instead of returning a default.
    /// </summary>
    public object EmpAIN2 =>
        ((ExpansionHardwarePageViewModel)BindingContext).ExpansionSetup.FeatureAIN2;
    #endregion
}
