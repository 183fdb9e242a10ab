using Garlelio.Data.Models;
using Garlelio.Localization;
using BrilaRo.Base;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class ShuntHardwarePage : PageBase
{
}
