using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class IntegrationHardwarePage : PageBase
{
}
