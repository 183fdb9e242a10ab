namespace BrilaRo.Views
{
    public partial class DeviceCellVoltagesPage : PageBase
    {
        public DeviceCellVoltagesPage()
        {
            // Builds the controls declared in this page's XAML; named elements exist only
            // afterwards.
            InitializeComponent();
        }
    }
}
