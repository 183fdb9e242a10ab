namespace BrilaRo.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CellMonitorHardwarePage : PageBase
    {
    }
}
