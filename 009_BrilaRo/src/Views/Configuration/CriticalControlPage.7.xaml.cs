using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
    /// <summary>
    /// Loading is not awaited, so navigation goes on while settings load.
    /// </summary>
    protected override void OnNavigatedTo() => _ = BindingContext<CriticalControlPageViewModel>()?.OnNavigatedTo();
}
