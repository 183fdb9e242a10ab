namespace BrilaRo.Views
{
    public partial class DeviceCellVoltagesPage : PageBase
    {
        public DeviceCellVoltagesPage()
        {
            // Builds the controls declared in this page's XAML; named elements exist only
            // afterwards.
            InitializeComponent();
            // The rows are built by the generated item view, which binds the page's item model (CellNodeVoltageItemModel).
            CellsCollectionView.ItemTemplate = new DataTemplate(CreateCellVoltageItemView);
        }
    }
}
