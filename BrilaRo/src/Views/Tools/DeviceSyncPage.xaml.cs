/*
 * A page deriving from PageBase whose constructor only builds the controls declared in its XAML
 * markup.
 */
namespace BrilaRo.Views.Tools;

public partial class DeviceSyncPage : PageBase
{
    public DeviceSyncPage()
    {
        this.InitializeComponent();
    }
}
