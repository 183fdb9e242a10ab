using BrilaRo.ViewModels.Configuration;

using Garlelio.Data.Models;

using CommunityToolkit.Maui.Extensions;
using BrilaRo.Controls;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
}
