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
        // The rows are built by the code template written for the page's item model (CellNodeBypassItemModel).
        MainCollectionView.ItemTemplate = CreateBypassItemTemplate();
    }
}
