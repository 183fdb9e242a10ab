using System.Threading.Tasks;
using BrilaRo.Base;
using BrilaRo.Services;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Prism.Navigation;

namespace BrilaRo.ViewModels;

/// <summary>
/// The connection choice (web account or local Wi-Fi). The chosen mode goes back to the page that
/// opened it as "SelectedConnectionMode", where ViewModelBase.SelectedConnectionChanged switches to it.
/// </summary>
public partial class ConnectionSelectionPageViewModel : ViewModelBase
{
    public ConnectionSelectionPageViewModel(BaseServices baseServices) : base(baseServices)
    {
    }

    [RelayCommand]
    private async Task SelectConnectionMode(TransportModes connectionMode)
    {
        var parameters = new NavigationParameters
        {
            { "SelectedConnectionMode", connectionMode }
        };
        await NavigationService.GoBackAsync(parameters);
    }

    [RelayCommand]
    private async Task Close()
    {
        await NavigationService.GoBackAsync();
    }
}
