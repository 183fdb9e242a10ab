namespace BrilaRo.Views.Configuration;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePath("Views\\Configuration\\SystemHardwarePage.xaml")]
public partial class SystemHardwarePage : PageBase
{
}
