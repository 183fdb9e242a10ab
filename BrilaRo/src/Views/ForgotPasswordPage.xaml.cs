/*
 * Declares a PageBase-derived page whose layout comes from its compiled XAML.
 */
using BrilaRo.Controls;
using BrilaRo.ViewModels;
using Microsoft.Maui.Controls;
using Garlelio.Localization;
using Garlelio.Entities;
namespace BrilaRo.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ForgotPasswordPage : PageBase
{
    public ForgotPasswordPage()
    {
        // Builds the XAML-declared controls; the page stays empty without this call.
        InitializeComponent();
    }
}
