/*
 * Code-behind for a MAUI page derived from PageBase whose constructor only builds its XAML-defined
 * layout.
 */
using BrilaRo.ViewModels;
using Microsoft.Maui.Controls;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;

namespace BrilaRo.Views.Configuration
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Misscellaneous")]
    public partial class RemoteCommsPage : PageBase
    {
        public RemoteCommsPage()
        {
            // Generated from the paired XAML; creates the page's controls.
            InitializeComponent();
        }
    }
}
