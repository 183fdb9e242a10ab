using BrilaRo.ViewModels.Configuration;
namespace BrilaRo.Views.Configuration;

public partial class SystemHardwarePage : PageBase<SystemHardwarePageViewModel>
{
	public SystemHardwarePage()
	{
		// Builds the XAML-declared controls; named elements stay null until this runs.
		InitializeComponent();
	}
}
