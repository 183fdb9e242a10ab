using Microsoft.Maui.Controls.Xaml;

namespace BrilaRo.Views.Configuration;

public partial class ChargeControlPage : PageBase
{
    public ChargeControlPage()
    {
        // Loads the XAML layout; named elements stay null until this runs.
        InitializeComponent();
        // The sections ChargeControlPage.ResumeAndSupplyVoltSection and .ShuntVoltageSection build go into their places in the layout.
        ShuntVoltageSection.Content = CreateShuntVoltageSection();
        ResumeAndSupplyVoltSection.Content = CreateResumeAndSupplyVoltLayout();
    }
}
