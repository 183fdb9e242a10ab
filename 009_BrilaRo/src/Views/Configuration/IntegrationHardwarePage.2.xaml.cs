using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class IntegrationHardwarePage : PageBase
{
    public IntegrationHardwarePage()
    {
        // Builds the XAML layout; named elements stay null until this runs.
        InitializeComponent();
    }
}
