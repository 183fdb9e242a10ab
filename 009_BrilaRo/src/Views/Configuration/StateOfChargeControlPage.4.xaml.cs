using CommunityToolkit.Maui.Views;
using SkiaSharp;

namespace BrilaRo.Views.Configuration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StateOfChargeControlPage : PageBase
{        
    public StateOfChargeControlPage()
    {
        // Builds the XAML-declared controls; they stay null until this runs.
        InitializeComponent();
    }
}
