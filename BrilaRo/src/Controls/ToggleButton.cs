namespace BrilaRo.Controls;

/// <summary>
/// An on/off switch shown as a button ("On"/"Off"): a click flips IsToggled (two-way) and raises
/// Toggled with the new state.
/// </summary>
public class ToggleButton : Button
{
    public static readonly BindableProperty IsToggledProperty =
        BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(ToggleButton), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ToggleButton)b).OnIsToggledChanged((bool)n));

    public event Action<bool> Toggled;

    public ToggleButton()
    {
        Clicked += (s, e) => IsToggled = !IsToggled;
        Text = "Off";
    }

    public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }

    private void OnIsToggledChanged(bool isOn)
    {
        Text = isOn ? "On" : "Off";
        Toggled?.Invoke(isOn);
    }
}
