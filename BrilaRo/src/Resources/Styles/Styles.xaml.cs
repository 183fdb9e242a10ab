namespace __XamlGeneratedCode__;

// Styles.xaml's class: its XAML holds the styles, the compiled piece (__XamlGeneratedCode__/Styles_Styles.xaml.cs)
// holds BorderGlassTemplate, which is added here under its key.
public partial class __Type2E638D0326550A74
{
    public __Type2E638D0326550A74()
    {
        InitializeComponent();
        Add("BorderGlassTemplate", new global::Microsoft.Maui.Controls.ControlTemplate(
            () => new BorderGlassTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate()));
    }
}
