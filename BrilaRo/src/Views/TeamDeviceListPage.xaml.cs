/*
 * Code-behind for a PageBase page whose constructor only loads its XAML-defined layout.
 */
using Garlelio.Common.Enums;

namespace BrilaRo.Views;

public partial class TeamDeviceListPage : PageBase
{
	public TeamDeviceListPage()
	{
		InitializeComponent();
	}
}
