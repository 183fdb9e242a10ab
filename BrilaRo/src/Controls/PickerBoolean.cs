/*
 * Keeps a two-way bound value and the picker's selection in step in both directions. A value
 * coming from the binding goes through ShowSelection, which fills ItemsSource with the enum's
 * members if no source is set and then selects that value. A choice made in the picker goes
 * through OnSelectedIndexChanged, which writes CurrentSelection back and runs the command. The
 * _showing flag tells the two paths apart.
 */
using System.Windows.Input;
using BrilaRo.Converters;

namespace BrilaRo.Controls;

/// <summary>
/// A picker over the options of the bound setting (CurrentSelection, two-way; an enum's members are
/// listed by their descriptions). IsLeftSelected starts it on the first option. A change of selection
/// writes CurrentSelection and runs SelectedIndexChangedCommand with SelectedIndexChangedCommandParameter.
/// </summary>
public class PickerBoolean : Picker
{
    public static readonly BindableProperty CurrentSelectionProperty =
        BindableProperty.Create(nameof(CurrentSelection), typeof(object), typeof(PickerBoolean), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((PickerBoolean)b).ShowSelection(n));

    /// <summary>
    /// Acts only when set to true and only once items exist; if it is set before the items are
    /// filled, nothing is selected.
    /// </summary>
    public static readonly BindableProperty IsLeftSelectedProperty =
        BindableProperty.Create(nameof(IsLeftSelected), typeof(bool), typeof(PickerBoolean), false,
            propertyChanged: (b, o, n) => { if ((bool)n && ((PickerBoolean)b).Items.Count > 0) ((PickerBoolean)b).SelectedIndex = 0; });

    public static readonly BindableProperty SelectedIndexChangedCommandProperty =
        BindableProperty.Create(nameof(SelectedIndexChangedCommand), typeof(ICommand), typeof(PickerBoolean));

    public static readonly BindableProperty SelectedIndexChangedCommandParameterProperty =
        BindableProperty.Create(nameof(SelectedIndexChangedCommandParameter), typeof(object), typeof(PickerBoolean));

    private bool _showing;

    public PickerBoolean()
    {
        // Each item is shown through EnumValueConverter, so an enum member appears as its
        // description text.
        ItemDisplayBinding = new Binding(".", converter: new EnumValueConverter());
        SelectedIndexChanged += OnSelectedIndexChanged;
    }

    public object CurrentSelection { get => GetValue(CurrentSelectionProperty); set => SetValue(CurrentSelectionProperty, value); }
    public bool IsLeftSelected { get => (bool)GetValue(IsLeftSelectedProperty); set => SetValue(IsLeftSelectedProperty, value); }
    public ICommand SelectedIndexChangedCommand { get => (ICommand)GetValue(SelectedIndexChangedCommandProperty); set => SetValue(SelectedIndexChangedCommandProperty, value); }
    public object SelectedIndexChangedCommandParameter { get => GetValue(SelectedIndexChangedCommandParameterProperty); set => SetValue(SelectedIndexChangedCommandParameterProperty, value); }

    private void ShowSelection(object value)
    {
        // While this is set, OnSelectedIndexChanged ignores the selection change raised by
        // assigning SelectedItem, so a value from the binding is not written back or run as a
        // command.
        _showing = true;
        if (value is Enum && ItemsSource == null)
            ItemsSource = Enum.GetValues(value.GetType());
        SelectedItem = value;
        _showing = false;
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
        // A cleared selection is not pushed to the binding as null.
        if (_showing || SelectedItem == null)
            return;
        CurrentSelection = SelectedItem;
        if (SelectedIndexChangedCommand != null && SelectedIndexChangedCommand.CanExecute(SelectedIndexChangedCommandParameter))
            SelectedIndexChangedCommand.Execute(SelectedIndexChangedCommandParameter);
    }
}
