/*
 * Page whose constructor only builds the controls declared in its XAML.
 */
namespace BrilaRo.Views;

public partial class WifiDeviceSelectionPage : PageBase
{
	public WifiDeviceSelectionPage()
	{
		InitializeComponent();
	}
}
