/*
 * Page code-behind deriving from PageBase whose constructor only builds its XAML-declared
 * controls.
 */
using Garlelio.Common.Enums;
using BrilaRo.ViewModels;

namespace BrilaRo.Views
{
    public partial class RegistrationPage : PageBase
    {
        public RegistrationPage()
        {
            InitializeComponent();
        }
    }
}
