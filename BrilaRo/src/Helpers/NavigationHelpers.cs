using System.Threading.Tasks;
using Prism.Navigation;

namespace BrilaRo.Helpers;

public static class NavigationHelpers
{
    /// <summary>
    /// Opens the page without animation. The app's navigation (one app-wide service over a
    /// NavigationPage) has no modal stack, so the page is navigated to like any other.
    /// </summary>
    public static Task<INavigationResult> NavigateModalNoAnimateAsync(this INavigationService navigationService,
        string name, INavigationParameters parameters = null)
    {
        return navigationService.NavigateAsync(name, parameters);
    }
}
