/*
 * Builds the setup wizard's upper rows in code and places them at the top of WizardStack, ahead of
 * the children declared in XAML, so AddWizardRows can only run after InitializeComponent has
 * created WizardStack. Small helpers build each control and attach a binding with no source, so
 * every path resolves against the page's inherited BindingContext. Area rows pair a label with a
 * two-way switch, and Choice rows pair a label with a button that shows a value and opens an
 * editor.
 */
using BrilaRo.ViewModels.Configuration;
using Garlelio.Core.ToolkitBase.Data.Types;

namespace BrilaRo.Views.Configuration;

public partial class SetupWizardPage : PageBase
{
    /// <summary>
    /// The rows above the named toggles: status line, Edit/Save/Default, the wizard's progress and
    /// summary, the areas to update (bindings of SetupWizardPage.WizardBindings), capacity and CAN bus mode.
    /// </summary>
    private void AddWizardRows()
    {
        // A ProgressValue of 3 shows "Stage 3 of 19"; the Save and Default buttons and both
        // summary labels can be hidden by their visibility bindings.
        var rows = new View[]
        {
            Bound(new Label(), Label.TextProperty, new Binding(nameof(SetupWizardPageViewModel.StatusMessage))),
            new HorizontalStackLayout
            {
                Command(AppResources.Lbl_Edit, nameof(SetupWizardPageViewModel.EditCommand)),
                Bound(Command(AppResources.Btn_Save, nameof(SetupWizardPageViewModel.SaveCommand)), VisualElement.IsVisibleProperty, EditBinding()),
                Bound(Command(AppResources.Lbl_Default, nameof(SetupWizardPageViewModel.DefaultCommand)), VisualElement.IsVisibleProperty, EditBinding()),
            },
            Bound(new Label(), Label.TextProperty, new Binding(nameof(SetupWizardPageViewModel.Status))),
            Bound(new Label(), Label.TextProperty, new Binding(nameof(SetupWizardPageViewModel.ProgressValue), stringFormat: "Stage {0} of 19")),
            Bound(Bound(new Label(), Label.TextProperty, new Binding(nameof(SetupWizardPageViewModel.OkMessages))),
                VisualElement.IsVisibleProperty, new Binding(nameof(SetupWizardPageViewModel.ShowSummary))),
            Bound(Bound(new Label(), Label.TextProperty, new Binding(nameof(SetupWizardPageViewModel.ErrorMessages))),
                VisualElement.IsVisibleProperty, new Binding(nameof(SetupWizardPageViewModel.ShowSummary))),
            Area("System setup", UpdateSystemSetupBinding()),
            Area("Cell group", UpdateCellGroupBinding()),
            Area("Shunt", UpdateShuntSetupBinding()),
            Area("Expansion", UpdateExpansionBinding()),
            Area("Integration", UpdateIntegrationBinding()),
            Area("Time sync", UpdateTimeSyncBinding()),
            Area("Critical control", UpdateCriticalControlBinding()),
            Area("Charge control", UpdateChargeControlBinding()),
            Area("Discharge control", UpdateDischargeControlBinding()),
            Area("Thermal control", UpdateThermalControlBinding()),
            Choice(NumPadListType.ShuntNomCapacity_mAh.GetDescription(), nameof(SetupWizardPageViewModel.ShowNumpadCommand),
                NumPadListType.ShuntNomCapacity_mAh, NomCapacityBinding()),
            Choice(PickerListType.CanbusMode.GetDescription(), nameof(SetupWizardPageViewModel.OpenPickerCommand),
                PickerListType.CanbusMode, CanbusModeBinding()),
        };
        // Inserting at index i rather than adding keeps the rows in array order above the XAML
        // children: with existing children A and B, the 18 rows take indexes 0 to 17 and A moves
        // to 18.
        for (var i = 0; i < rows.Length; i++)
            WizardStack.Children.Insert(i, rows[i]);
    }

    /// <summary>
    /// Returns the same view it was given, so calls can nest; Bound(Bound(label, ...), ...) puts
    /// two bindings on one label.
    /// </summary>
    private static T Bound<T>(T view, BindableProperty property, Binding binding) where T : BindableObject
    {
        view.SetBinding(property, binding);
        return view;
    }

    private static Button Command(string text, string command) =>
        Bound(new Button { Text = text }, Button.CommandProperty, new Binding(command));

    private static View Area(string name, Binding binding)
    {
        // Sets the mode on the caller's Binding object itself, so flipping the switch writes back
        // to the source.
        binding.Mode = BindingMode.TwoWay;
        return new HorizontalStackLayout { new Label { Text = name }, Bound(new Switch(), Switch.IsToggledProperty, binding) };
    }

    private static View Choice(string name, string command, object parameter, Binding value)
    {
        // The button starts with no text; its caption comes only from the bound value.
        var button = Bound(Command(null, command), Button.TextProperty, value);
        // The command receives the list type, such as CanbusMode, rather than the current value.
        button.CommandParameter = parameter;
        button.SetBinding(VisualElement.IsEnabledProperty, EditBinding());
        return new HorizontalStackLayout { new Label { Text = name }, button };
    }
}
