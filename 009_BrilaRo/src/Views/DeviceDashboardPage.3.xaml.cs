namespace BrilaRo.Views;

public partial class DeviceDashboardPage : PageBase
{
}
