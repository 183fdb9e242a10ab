namespace BrilaRo.Resources;

/// <summary>
/// Glyphs of the FontAwesomeSolid font that the C#-built pages use as FontImageSource glyphs.
/// </summary>
public static class Icons
{
    /// <summary>pen-to-square, "edit" (U+F044)</summary>
    public const string Edit = "\uf044";
}
