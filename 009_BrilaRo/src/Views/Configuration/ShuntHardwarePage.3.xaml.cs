namespace BrilaRo.Views.Configuration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ShuntHardwarePage : PageBase
{
    public ShuntHardwarePage()
    {
        // Builds the XAML-declared controls; named elements are null before this runs.
        InitializeComponent();
    }
}
