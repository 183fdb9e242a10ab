/*
 * Resolves a resource key by checking the page's own dictionary before the application's, so a
 * page entry hides an application entry with the same key.
 */
using Prism;
using Prism.Ioc;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Repositories.Interfaces;
using Prism.Navigation;
using Garlelio.Data.Models;
using Microsoft.Maui.Controls;


namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage : PageBase
{
    private object FindStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // Also the result when the key is found but its stored value is null, so callers cannot
        // tell the two cases apart.
        return null;
    }
}
