/*
 * Builds the controls page from its XAML, then reads the main display's width and density.
 */
namespace BrilaRo.Views;

public partial class ControlsPage : PageBase
{
	public ControlsPage()
	{
		InitializeComponent();

        // Width is in physical pixels; Density is the pixel count per device-independent unit.
        var screen_width = DeviceDisplay.Current.MainDisplayInfo.Width;
        var screen_density = DeviceDisplay.Current.MainDisplayInfo.Density;
    }
}
