namespace BrilaRo.Controls;

/// <summary>
/// A glass-framed panel: its Content is shown inside the app's BorderGlassTemplate (a Border with the
/// BorderGlassEffectDefaultStyle, from Styles.xaml).
/// </summary>
public class GlassBorder : ContentView
{
    public GlassBorder()
    {
        SetDynamicResource(ControlTemplateProperty, "BorderGlassTemplate");
    }
}
