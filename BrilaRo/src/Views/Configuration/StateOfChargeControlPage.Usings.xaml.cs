using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Maui.Views;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace BrilaRo.Views.Configuration;

public partial class StateOfChargeControlPage : PageBase
{
}
