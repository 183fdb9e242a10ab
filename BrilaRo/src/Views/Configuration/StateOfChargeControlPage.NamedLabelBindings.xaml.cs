/*
 * Wires the named controls of the state-of-charge page to its view model in code rather than in
 * markup. View model members are named with nameof, and nested values use string paths under
 * SocLimit. Every binding is relative to the page's binding context, so the paths resolve only
 * once that context is set. The four shunt labels share ShowNumpadCommand, the based-on label uses
 * OpenPickerCommand, and each editable control reports its setting state back through IsEdit.
 */
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class StateOfChargeControlPage : PageBase
{
    public StateOfChargeControlPage()
    {
        // InitializeComponent must run first because it creates the named controls from XAML;
        // calling SetBinding before it would find those fields unassigned.
        InitializeComponent();

        #region Monitor SOC

        // OneWayToSource pushes the button's IsSetting value into IsEdit, and the view model never
        // drives it back. Every editable control below repeats this, so all of them write into
        // that one property.
        ButtonMonitorSwitch1.SetBinding(ButtonBasedOnSwitch.IsSettingProperty,
            nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.OneWayToSource);
        ButtonMonitorSwitch1.SetBinding(ButtonBasedOnSwitch.IsOnProperty,
            "SocLimit.Setup.MonitorSoc2");

        #endregion

        #region ShuntSocLoCutout1

        // Tapping any of the four shunt labels runs the same ShowNumpadCommand. Using nameof means
        // a rename in the view model breaks the build rather than silently breaking the binding.
        LabelShuntSocLoCutout1.SetBinding(LabelTextWithUnit.TapCommandProperty,
            nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand));
        LabelShuntSocLoCutout1.SetBinding(LabelTextWithUnit.IsSettingProperty,
            nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.OneWayToSource);
        LabelShuntSocLoCutout1.SetBinding(LabelTextWithUnit.ValueProperty,
            "SocLimit.Setup.ShuntSocLoCutout2");

        #endregion

        #region ShuntSocLo1

        LabelShuntSocLo1.SetBinding(LabelTextWithUnit.TapCommandProperty,
            nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand));
        LabelShuntSocLo1.SetBinding(LabelTextWithUnit.IsSettingProperty,
            nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.OneWayToSource);
        LabelShuntSocLo1.SetBinding(LabelTextWithUnit.ValueProperty,
            "SocLimit.Setup.ShuntSocLo2");

        #endregion

        #region ShuntSocHiCutout1

        LabelShuntSocHiCutout1.SetBinding(LabelTextWithUnit.TapCommandProperty,
            nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand));
        LabelShuntSocHiCutout1.SetBinding(LabelTextWithUnit.IsSettingProperty,
            nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.OneWayToSource);
        LabelShuntSocHiCutout1.SetBinding(LabelTextWithUnit.ValueProperty,
            "SocLimit.Setup.ShuntSocHiCutout2");

        #endregion

        #region ShuntSocHi1

        LabelShuntSocHi1.SetBinding(LabelTextWithUnit.TapCommandProperty,
            nameof(StateOfChargeControlPageViewModel.ShowNumpadCommand));
        LabelShuntSocHi1.SetBinding(LabelTextWithUnit.IsSettingProperty,
            nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.OneWayToSource);
        LabelShuntSocHi1.SetBinding(LabelTextWithUnit.ValueProperty,
            "SocLimit.Setup.ShuntSocHi2");
        
        #endregion

        #region Actual state

        // Text and text color both follow SocLimit, so the label refreshes whenever that object
        // raises change notifications.
        LabelText.SetBinding(Label.TextProperty,
            "SocLimit.StateText2");
        LabelText.SetBinding(Label.TextColorProperty,
            "SocLimit.Status.IsOnState2");

        #endregion

        #region BasedOn2

        LabelBasedOn2.SetBinding(LabelBasedOn.TapCommandProperty,
            nameof(StateOfChargeControlPageViewModel.OpenPickerCommand));
        LabelBasedOn2.SetBinding(LabelBasedOn.IsSettingProperty,
            nameof(StateOfChargeControlPageViewModel.IsEdit), BindingMode.OneWayToSource);
        LabelBasedOn2.SetBinding(LabelBasedOn.BasedOnProperty,
            "SocLimit.Setup.BasedOn2");
        // OriginalValue gives the control the stored based-on value alongside the edited BasedOn2.
        LabelBasedOn2.SetBinding(LabelBasedOn.OriginalValueProperty,
            "SocLimit.OrigBasedOn2");

        #endregion

        #region Threshold Low Status
        
        // Each threshold label is visible only while its status flag is true.
        LabelThresholdLowStatus.SetBinding(Label.IsVisibleProperty,
            "SocLimit.Status.hasLoTriggered2");
        
        #endregion

        #region Threshold High Status
        
        LabelThresholdHighStatus.SetBinding(Label.IsVisibleProperty,
            "SocLimit.Status.hasHiTriggered2");
        
        #endregion

        // Runs only after every binding above is in place.
        InitSocLimitBindings();
    }
}
