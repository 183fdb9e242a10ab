using BrilaRo.ViewModels.Configuration;
using BrilaRo.Localization;

using Garlelio.Data.Enums;
using Garlelio.Data.Models;

using CommunityToolkit.Maui.Extensions;
using BrilaRo.Localization;
using BrilaRo.Controls;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
	public CriticalControlPage()
	{
		InitializeComponent();
#if __ANDROID__
		NumPadContainer.HeightRequest = 450;
#endif
	}
}
