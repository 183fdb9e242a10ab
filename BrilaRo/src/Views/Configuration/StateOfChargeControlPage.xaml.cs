using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration
{
    public partial class StateOfChargeControlPage : PageBase
    {
    }
}
