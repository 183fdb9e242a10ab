/*
 * Page derived from PageBase; its constructor only loads its XAML-defined interface.
 */
namespace BrilaRo.Views.Tools;

public partial class IdleWarningPage : PageBase
{
	public IdleWarningPage()
	{
		InitializeComponent();
	}
}
