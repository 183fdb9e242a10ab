using CommunityToolkit.Maui.Views;
using SkiaSharp;

namespace BrilaRo.Views.Configuration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StateOfChargeControlPage : PageBase
{        
}
