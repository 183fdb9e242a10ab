namespace BrilaRo.Views.Configuration;

public partial class SetupWizardPage : PageBase
{
	public SetupWizardPage()
	{
        // Builds the wizard steps from this page's XAML markup.
        InitializeComponent();
	}
}
