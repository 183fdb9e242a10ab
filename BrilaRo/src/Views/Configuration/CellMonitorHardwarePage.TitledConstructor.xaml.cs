/*
 * Loads the page's XAML markup, then sets its title from app resources.
 */
namespace BrilaRo.Views.Configuration;

public partial class CellMonitorHardwarePage : PageBase
{
    public CellMonitorHardwarePage()
    {
        this.InitializeComponent();
        this.Title = AppResources.Title_CellMonitorHardware;
    }
}
