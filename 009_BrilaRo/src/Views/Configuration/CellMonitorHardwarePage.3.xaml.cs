using Garlelio.Data.Models.Enumerations;
using BrilaRo.Helpers;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration
{
    public partial class CellMonitorHardwarePage : PageBase
    {
        public CellMonitorHardwarePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
