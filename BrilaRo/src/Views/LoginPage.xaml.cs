/*
 * Partial page class whose constructor only builds its XAML-declared controls.
 */
#region

using BrilaRo.ViewModels;

#endregion

namespace BrilaRo.Views;

public partial class LoginPage : PageBase
{
    public LoginPage()
    {
        InitializeComponent();
    }
}
