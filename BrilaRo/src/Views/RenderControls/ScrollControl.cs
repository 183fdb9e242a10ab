namespace BrilaRo.Views.RenderControls;

/// <summary>
/// The scrolling container of the remote comms page: its content scrolls vertically.
/// </summary>
public class ScrollControl : ScrollView
{
}
