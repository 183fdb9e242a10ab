/*
 * Hosts a range progress bar whose highlighted band sweeps across it repeatedly as a loading
 * indicator, started once in the constructor.
 */
using epj.ProgressBar.Maui;

namespace BrilaRo.Controls;

public partial class ProgressBarAnimated : Grid
{
    private const string LowerKey = "lower";
    private const string UpperKey = "upper";

    public ProgressBarAnimated()
	{
		InitializeComponent();
        // The lower end starts at -0.4 and the upper at 0.0, so the 0.4-wide band slides in from
        // beyond the start and leaves past 1.0.
        var animation = new Animation(v => AnimatedProgressBar.LowerRangeValue = (float)v, -0.4, 1.0);
        var animation2 = new Animation(v => AnimatedProgressBar.UpperRangeValue = (float)v, 0.0, 1.4);
        // Returning true from the repeat callback restarts each one-second run endlessly.
        animation.Commit(this, LowerKey, 16, 1000, Easing.CubicInOut, null, () => true);
        animation2.Commit(this, UpperKey, 16, 1000, Easing.CubicInOut, null, () => true);
    }
    public static readonly BindableProperty AnimateProperty = BindableProperty.Create(nameof(Animate), typeof(Boolean), typeof(MenuItemControl), default(Boolean));

    public Boolean Animate
    {
        get { return (Boolean)GetValue(AnimateProperty); }
        set { SetValue(AnimateProperty, value); }
    }
}
