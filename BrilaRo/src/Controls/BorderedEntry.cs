namespace BrilaRo.Controls;

/// <summary>
/// The Entry that MauiProgram's handler mapping picks out (EntryMapper.Map); NoBorderEntry and
/// DisabledKeyboardEntry derive from it.
/// </summary>
public class BorderedEntry : Entry
{
}
