using BrilaRo.ViewModels;

namespace BrilaRo.Views;

/// <summary> Verification page. </summary>
public partial class VerificationPage : PageBase
{
    /// <summary> Initializes a new instance of the BrilaRo.Views.VerificationPage class. </summary>
	public VerificationPage()
	{
		// Builds the XAML controls; compiled bindings expect a VerificationPageViewModel context.
		InitializeComponent();
	}
}
