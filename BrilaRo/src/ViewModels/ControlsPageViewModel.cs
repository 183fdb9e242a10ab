using BrilaRo.Base;
using BrilaRo.Services;

namespace BrilaRo.ViewModels;

/// <summary>
/// View model of ControlsPage, which is registered for navigation but reached by no route.
/// </summary>
public partial class ControlsPageViewModel : ViewModelBase
{
    public ControlsPageViewModel(BaseServices baseServices) : base(baseServices)
    {
    }
}
