using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
	public CriticalControlPage()
	{
		// Builds the XAML-declared controls; named elements stay null until this runs.
		InitializeComponent();
	}
}
