/*
 * Page whose constructor only loads its XAML-defined layout.
 */
namespace BrilaRo.Views.Configuration;

using Microsoft.Maui.Controls.Xaml;

public partial class SystemHardwarePage : PageBase
{
    public SystemHardwarePage()
    {
        // Builds the XAML elements so they exist before anything uses them.
        this.InitializeComponent();
    }
}
