using BrilaRo.ViewModels.Devices;

namespace BrilaRo.Views;

/// <summary>
/// Представляет страницу с дашбордом для управления устройством.
/// </summary>
public partial class DeviceDashboardPage : PageBase
{
}
