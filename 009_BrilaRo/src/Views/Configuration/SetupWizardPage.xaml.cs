namespace BrilaRo.Views.Configuration;

public partial class SetupWizardPage : PageBase
{
}
