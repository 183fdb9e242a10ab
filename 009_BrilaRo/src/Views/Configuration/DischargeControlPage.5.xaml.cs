namespace BrilaRo.Views.Configuration;

public partial class DischargeControlPage : PageBase
{
	public DischargeControlPage()
	{
		// Builds the controls declared in the markup; without it the page is empty.
		InitializeComponent();
	}
}
