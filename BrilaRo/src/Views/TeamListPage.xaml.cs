/*
 * Page whose constructor only builds the controls declared in its XAML.
 */
using BrilaRo.ViewModels;

namespace BrilaRo.Views;

public partial class TeamListPage : PageBase
{
    public TeamListPage()
    {
        InitializeComponent();
    }
}
