using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Input;

namespace BrilaRo.Views.Configuration;

public partial class ExpansionHardwarePage : PageBase
{
}
