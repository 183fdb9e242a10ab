namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
    public CriticalControlPage()
    {
        // Loads the XAML layout; named elements stay null until this runs.
        InitializeComponent();
    }
}
