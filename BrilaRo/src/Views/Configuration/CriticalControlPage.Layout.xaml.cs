using Microsoft.Maui;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp.Views.Maui;
using SkiaSharp;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
	private CriticalControlPageViewModel ViewModel => BindingContext as CriticalControlPageViewModel;

	/// <summary>
	/// Set once InitLayout has filled the controls.
	/// </summary>
	private bool IsInitialized { get; set; }

	/// <summary>
	/// InitializeComponent must run before InitLayout, because it creates the named controls that
	/// InitLayout fills in.
	/// </summary>
	public CriticalControlPage()
	{
		InitializeComponent();
#if __ANDROID__
		NumPadContainer.HeightRequest = 450;
#endif
		InitLayout();
	}

	public void InitLayout()
	{
        // Leaves every control untouched while IsInitialized is false.
        if (!this.IsInitialized) return;
        // The typed vm is needed for ShowNumpadCommand; any other view model type leaves the page
        // as laid out in XAML.
        if (this.ViewModel is not CriticalControlPageViewModel vm) return;
        // With no CriticalSetup the controls keep their XAML defaults, but the page is still
        // marked initialized below.
        if (this.ViewModel?.CriticalSetup is not null)
        {
			this.CellOverVoltHighlightSwitch.IsToggled =  this.ViewModel.CriticalSetup.HighlightHiCellVolt;
			this.CellOverVoltToggleCheck.IsChecked = this.ViewModel.CriticalSetup.MonitorCellVoltHi;
			this.CellOverVoltLbl.Text = this.ViewModel.CriticalSetup.MaxCellVoltText;
			// Every value entry on this page opens the number pad through this one shared command.
			this.LTEntryNPH.ShowNumPadCommand = vm.ShowNumpadCommand;
			// The number pad accepts at most four digits for each limit.
			this.LTEntryNPH.EntryMaxDigits = 4;
			this.LTEntryNPH.EntryText = this.ViewModel.CriticalSetup.CellVoltHi.ToString();
			// Limit values can be typed only while the view model is in edit mode.
			this.LTEntryNPH.IsEnabled = this.ViewModel.IsEdit;
            // Each row assigns E0 in turn, so after this method it holds the value written by the
            // last row.
            this.ViewModel.E0 = this.ViewModel.CriticalSetup.CellVoltHi;


            this.ShuntOverVoltHighlightSwitch.IsToggled = this.ViewModel.CriticalSetup.HighlightHiShuntVolt;
            this.ShuntOverVoltToggleCheck.IsChecked = this.ViewModel.CriticalSetup.MonitorShuntVoltHi;
            this.ShuntOverVoltLbl.Text = this.ViewModel.CriticalSetup.ShuntVoltText;
            this.LTEntryNPHShuntOver.IsEnabled = this.ViewModel.IsEdit;
            this.LTEntryNPHShuntOver.ShowNumPadCommand = vm.ShowNumpadCommand;
            this.LTEntryNPHShuntOver.EntryMaxDigits = 4;
            this.LTEntryNPHShuntOver.EntryText = this.ViewModel.CriticalSetup.ShuntVoltHi.ToString();
            this.ViewModel.E0 = this.ViewModel.CriticalSetup.ShuntVoltHi;


            this.ShuntUnderVoltHighlightSwitch.IsToggled = this.ViewModel.CriticalSetup.HighlightLoShuntVolt;
            this.ShuntUnderVoltToggleCheck.IsChecked = this.ViewModel.CriticalSetup.MonitorShuntVoltLo;
            this.ShuntUnderVoltLbl.Text = this.ViewModel.CriticalSetup.ShuntVoltText;
            this.LTEntryNPHShuntUnder.IsEnabled = this.ViewModel.IsEdit;
            this.LTEntryNPHShuntUnder.ShowNumPadCommand = vm.ShowNumpadCommand;
            this.LTEntryNPHShuntUnder.EntryMaxDigits = 4;
            this.LTEntryNPHShuntUnder.EntryText = this.ViewModel.CriticalSetup.ShuntVoltLo.ToString();
            this.ViewModel.E0 = this.ViewModel.CriticalSetup.ShuntVoltLo;

            this.ShuntUnderVoltHighlightSwitch.IsToggled = this.ViewModel.CriticalSetup.HighlightLoShuntVolt;
            this.ShuntUnderVoltToggleCheck.IsChecked = this.ViewModel.CriticalSetup.MonitorShuntVoltLo;
            this.ShuntUnderVoltLbl.Text = this.ViewModel.CriticalSetup.ShuntVoltText;
            this.LTEntryNPHShuntUnder.IsEnabled = this.ViewModel.IsEdit;
            this.LTEntryNPHShuntUnder.ShowNumPadCommand = vm.ShowNumpadCommand;
            this.LTEntryNPHShuntUnder.EntryMaxDigits = 4;
            this.LTEntryNPHShuntUnder.EntryText = this.ViewModel.CriticalSetup.ShuntVoltLo.ToString();
            
            this.ViewModel.E0 = this.ViewModel.CriticalSetup.ShuntVoltLo;

            this.ShuntOverIdleVoltHighlightSwitch.IsToggled = this.ViewModel.CriticalSetup.HighlightHiShuntVolt;
            this.ShuntOverIdleVoltToggleCheck.IsChecked = this.ViewModel.CriticalSetup.MonitorShuntVoltHi;
            this.ShuntOverIdleVoltLbl.Text = this.ViewModel.CriticalSetup.ShuntVoltText;
            this.LTEntryNPHShuntOverIdle.IsEnabled = this.ViewModel.IsEdit;
            this.LTEntryNPHShuntOverIdle.ShowNumPadCommand = vm.ShowNumpadCommand;
            this.LTEntryNPHShuntOverIdle.EntryMaxDigits = 4;
            this.LTEntryNPHShuntOverIdle.EntryText = this.ViewModel.CriticalSetup.ShuntVoltHi.ToString();
            this.ViewModel.E0 = this.ViewModel.CriticalSetup.ShuntVoltHi;


            this.ShuntUnderIdleVoltHighlightSwitch.IsToggled = this.ViewModel.CriticalSetup.HighlightLoShuntIdleVolt;
            this.ShuntUnderIdleVoltToggleCheck.IsChecked = this.ViewModel.CriticalSetup.MonitorShuntVoltLoIdle;
            this.ShuntUnderIdleVoltLbl.Text = this.ViewModel.CriticalSetup.ShuntVoltText;
            this.LTEntryNPHShuntUnderIdle.IsEnabled = this.ViewModel.IsEdit;
            this.LTEntryNPHShuntUnderIdle.ShowNumPadCommand = vm.ShowNumpadCommand;
            this.LTEntryNPHShuntUnderIdle.EntryMaxDigits = 4;
            this.LTEntryNPHShuntUnderIdle.EntryText = this.ViewModel.CriticalSetup.ShuntVoltLoIdle.ToString();
            this.ViewModel.E0 = this.ViewModel.CriticalSetup.ShuntVoltLoIdle;
        }
		this.IsInitialized = true;
	}
}
