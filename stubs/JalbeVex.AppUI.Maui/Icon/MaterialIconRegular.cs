// Stand-in for JalbeVex.AppUI.Maui: the Material Design icon glyphs used as FontImageSource glyphs.
namespace JalbeVex.AppUI.Maui.Icon;

public static class MaterialIconRegular
{
    /// <summary>check mark (U+F012C)</summary>
    public const string Ok = "\U000F012C";
    /// <summary>cogs (U+F08D6)</summary>
    public const string Cogs = "\U000F08D6";
    /// <summary>history (U+F02DA)</summary>
    public const string History = "\U000F02DA";
}
