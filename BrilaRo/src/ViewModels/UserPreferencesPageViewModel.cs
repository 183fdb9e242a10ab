/*
 * Backs the user preferences page. The base class receives MenuSubItemType.UserPreferences, an
 * entry CanNavigate allows even when no device is selected, and Initialize sets the title after
 * base setup.
 */
namespace BrilaRo.ViewModels;

public class UserPreferencesPageViewModel:ViewModelBase
{
    public UserPreferencesPageViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel, StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService) : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.UserPreferences, menuNavigationService)
    {

    }
    // Page Events
    protected override void Initialize(INavigationParameters parameters)
    {
        base.Initialize(parameters);
        PageTitle = AppResources.Title_Menu_UserPreferences;
    }

}
