/*
 * A PageBase page whose constructor only loads its XAML-defined layout.
 */
using BrilaRo.Controls;
using BrilaRo.ViewModels;
using Garlelio.Common.Enums;

namespace BrilaRo.Views;

public partial class WelcomePage : PageBase
{
    public WelcomePage()
    {
        InitializeComponent();
    }
}
