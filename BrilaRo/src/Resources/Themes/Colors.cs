namespace BrilaRo.Resources.Themes;

/// <summary>
/// Keys of the app's colour resources (Resources/Styles/Colors.xaml), for code that looks a colour up
/// by key (e.g. ResourceHelpers.FindResource(element, nameof(White))).
/// </summary>
public static class Colors
{
    public const string DefaultMenuIconColor = nameof(DefaultMenuIconColor);
    public const string White = nameof(White);
    public const string Gray3 = nameof(Gray3);
}
