using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class DischargeControlPage
{
    public DischargeControlPage(DischargeControlPageViewModel viewModel) : base(PageMode.Menu) 
    {
        // Set before InitializeComponent so XAML bindings resolve against the view model
        // immediately.
        BindingContext = viewModel;
        InitializeComponent();
        AddRows();
    }

    /// <summary>
    /// The rows DischargeControlPage.CellTempAndSupplyVoltRows builds go into their place in the layout.
    /// </summary>
    private void AddRows()
    {
        CellTempRows.Content = new VerticalStackLayout { CreateCellTempLoRow(), CreateCellTempHiRow(), CreateSupplyVoltRecoverRow() };
    }
}
