using BrilaRo.ViewModels.Configuration;
using Garlelio.Localization;

namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage
{
}
