/*
 * Code-behind for a MAUI page whose constructor only loads its XAML layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BrilaRo.Views.Tools;

public partial class TimeSyncPage : PageBase
{
    public TimeSyncPage()
    {
        InitializeComponent();
    }
}
