namespace BrilaRo.Views.Configuration;

using Microsoft.Maui.Controls.Xaml;

[XamlFilePath("Views\\Configuration\\SystemHardwarePage.xaml")]
public partial class SystemHardwarePage : PageBase
{
    public SystemHardwarePage()
    {
        // Loads the XAML layout; named elements stay null until this runs.
        this.InitializeComponent();
    }
}
