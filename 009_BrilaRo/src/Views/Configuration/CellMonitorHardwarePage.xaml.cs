namespace BrilaRo.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CellMonitorHardwarePage : PageBase
    {
        /// <summary>
        /// Builds the layout from compiled markup; without it the page is empty.
        /// </summary>
        public CellMonitorHardwarePage() => this.InitializeComponent();
    }
}
