using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration
{
    public partial class StateOfChargeControlPage : PageBase
    {
        public StateOfChargeControlPage() {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
