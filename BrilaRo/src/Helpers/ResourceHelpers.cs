using Microsoft.Maui.Controls;

namespace BrilaRo.Helpers;

public static class ResourceHelpers
{
    /// <summary>
    /// A resource of the application (with its merged dictionaries), or null when the key is missing.
    /// </summary>
    public static object FindResource(string key)
    {
        return Application.Current?.Resources.TryGetValue(key, out var value) == true ? value : null;
    }

    /// <summary>
    /// A resource as the element sees it: its own and its parents' resources first, then the application's.
    /// </summary>
    public static object FindResource(this Element element, string key)
    {
        for (var current = element; current != null; current = current.Parent)
        {
            if (current is VisualElement visual && visual.Resources.TryGetValue(key, out var value))
                return value;
        }

        return FindResource(key);
    }
}
