using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class DischargeControlPage : PageBase
{
    public DischargeControlPage()
    {
        // Builds the XAML-declared controls; named elements stay null until this runs.
        InitializeComponent();
    }
}
