using System.Globalization;
using Garlelio.Localization;
using Microsoft.Maui.Graphics.Converters;

namespace BrilaRo.Converters;

/// <summary>
/// Lookups shared by the converters: app resources (colours), localized strings, and parameter lists.
/// </summary>
internal static class ConverterHelpers
{
    /// <summary>
    /// A colour from the app's resources by key (e.g. "LabelSecondaryTextColor"), else a colour name or hex ("Red", "#FF0000").
    /// </summary>
    public static Color ResolveColor(string key)
    {
        if (string.IsNullOrEmpty(key))
            return null;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var res) && res is Color color)
            return color;
        return new ColorTypeConverter().ConvertFromInvariantString(key) as Color;
    }

    /// <summary>
    /// A localized string by resource name; the name itself when the resources have no such entry.
    /// </summary>
    public static string ResolveText(string key)
    {
        if (string.IsNullOrEmpty(key))
            return key;
        return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;
    }

    public static bool IsTrue(object value) => value switch
    {
        null => false,
        bool b => b,
        string s => !string.IsNullOrEmpty(s),
        IConvertible c => System.Convert.ToDecimal(c, CultureInfo.InvariantCulture) != 0,
        _ => true,
    };

    public static string[] Split(object parameter, params char[] separators) =>
        (parameter?.ToString() ?? string.Empty).Split(separators, StringSplitOptions.TrimEntries);

    /// <summary>
    /// Gives a text result to a Color/ImageSource/string target as that type.
    /// </summary>
    public static object As(string text, Type targetType)
    {
        if (text == null)
            return null;
        if (targetType == typeof(Color))
            return ResolveColor(text);
        if (targetType == typeof(ImageSource))
            return ImageSource.FromFile(text);
        return text;
    }
}
