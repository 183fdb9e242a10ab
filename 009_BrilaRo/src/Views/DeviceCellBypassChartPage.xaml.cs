namespace BrilaRo.Views;

/// <summary>
/// Page that shows the device cell bypass chart and monitoring status.
/// </summary>
/// <seealso cref="PageBase" />
public partial class DeviceCellBypassChartPage
{
    public DeviceCellBypassChartPage()
    {
        InitializeComponent();
    }
}
