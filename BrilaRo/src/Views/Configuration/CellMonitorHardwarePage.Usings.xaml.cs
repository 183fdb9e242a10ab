using BrilaRo.Helpers;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration
{
    public partial class CellMonitorHardwarePage : PageBase
    {
    }
}
