/*
 * Click handlers that switch the bound view model's menu and edit state and its status text.
 */
using Garlelio.Data.Models;
using BrilaRo.Base;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChargeControlPage : PageBase
{
    /// <summary>
    /// Null if the binding context is another type, and the handlers would then throw.
    /// </summary>
    private ChargeControlPageViewModel ViewModel => BindingContext as ChargeControlPageViewModel;

    private async void OnMenuClicked(object sender, EventArgs e)
    {
        ViewModel.IsMenuVisible = true;
    }

    /// <summary>
    /// Sets the status title, hint and result before entering edit mode with AllowEdit off.
    /// </summary>
    private void OnControlSetupEditClicked(object sender, EventArgs e)
    {
        ViewModel.StatusIconsViewModel.SubItemTitle = AppResources.Configure_ControlSetup_Title;
        ViewModel.StatusMessage = AppResources.ChargeControlView_StatusHint_ReDetect;
        ViewModel.StatusResult = ResultType.Complete;
        ViewModel.AllowEdit = false;
        ViewModel.IsEdit = true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
}
