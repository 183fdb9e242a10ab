using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BrilaRo.Views.Configuration;

[XamlFilePath("Views\\Configuration\\ShuntHardwarePage.xaml")]
public partial class ShuntHardwarePage : PageBase
{

}
