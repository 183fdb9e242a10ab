/*
 * Backs the Tools page. It passes MenuSubItemType.Tools to the base class so the shared menu
 * identifies this page, and sets the page title once base initialization returns.
 */
namespace BrilaRo.ViewModels;

public class ToolsPageViewModel:ViewModelBase
{
    /// <summary>
    /// Every dependency is forwarded unchanged to ViewModelBase.
    /// </summary>
    public ToolsPageViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel, StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService) : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.Tools, menuNavigationService)
    {

    }
    // Page Events
    protected override void Initialize(INavigationParameters parameters)
    {
        base.Initialize(parameters);
        PageTitle = AppResources.Title_Menu_Tools;
    }

    protected override void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
    }
    
}
