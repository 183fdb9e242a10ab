using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BrilaRo.Views.Configuration;

public partial class ShuntHardwarePage : PageBase
{

}
