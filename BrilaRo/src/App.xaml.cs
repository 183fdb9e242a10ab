/*
 * Builds the application from its XAML, then starts app version tracking.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.StyleSheets;

namespace BrilaRo;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        VersionTracking.Track();
    }
}
