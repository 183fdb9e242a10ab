/*
 * Code-behind for a XAML page, compiled ahead of time, whose constructor only loads the page's
 * markup.
 */
using Garlelio.Common.Enums;
using Microsoft.Maui.Controls.Xaml;

namespace BrilaRo.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]

public partial class UserPreferencesPage : PageBase
{
    public UserPreferencesPage()
	{
        InitializeComponent();
    }
}
