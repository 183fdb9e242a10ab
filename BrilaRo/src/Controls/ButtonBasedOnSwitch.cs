namespace BrilaRo.Controls;

/// <summary>
/// An on/off setting shown as a button ("On"/"Off"); while IsSetting (edit mode) a click flips IsOn,
/// which binds two-way.
/// </summary>
public class ButtonBasedOnSwitch : Button
{
    public static readonly BindableProperty IsOnProperty =
        BindableProperty.Create(nameof(IsOn), typeof(bool), typeof(ButtonBasedOnSwitch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ButtonBasedOnSwitch)b).ShowState());

    public static readonly BindableProperty IsSettingProperty =
        BindableProperty.Create(nameof(IsSetting), typeof(bool), typeof(ButtonBasedOnSwitch), false);

    public ButtonBasedOnSwitch()
    {
        Clicked += (s, e) =>
        {
            if (IsSetting)
                IsOn = !IsOn;
        };
        ShowState();
    }

    public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }
    public bool IsSetting { get => (bool)GetValue(IsSettingProperty); set => SetValue(IsSettingProperty, value); }

    private void ShowState() => Text = IsOn ? "On" : "Off";
}
