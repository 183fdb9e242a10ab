using BrilaRo.Abstraction;
using BrilaRo.ViewModels.Configuration;
using BrilaRo.Accessor;
using BrilaRo.Resources.Config.Localization;
using CommunityToolkit.Maui.Views;
using Garlelio.Common.Toolkit.Logging;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace BrilaRo.Views.Configuration;

public partial class StateOfChargeControlPage : PageBase
{
	public StateOfChargeControlPage()
	{
		// XAML load failures are logged instead of thrown, so the page still constructs, possibly
		// without its controls.
		try
		{
			InitializeComponent();
		}
		catch (Exception ex)
		{
			App.Current.GetService<ILoggingService>().Exception("StateOfChargeControlPage", ex.ToString());  
		}
	}
}
