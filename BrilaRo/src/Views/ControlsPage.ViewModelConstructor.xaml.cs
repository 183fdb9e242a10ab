/*
 * Builds the controls page around its injected view model, passing it to the base page, and clears
 * the view model's menu-visible flag whenever the page unloads.
 */
using BrilaRo.ViewModels;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Maui.Markup;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;
using CommunityToolkit.Maui.Converters;
using BrilaRo.Controls;

namespace BrilaRo.Views;

public partial class ControlsPage : PageBase
{
	public ControlsPage(ControlsPageViewModel vm) : base(vm)
	{
		InitializeComponent();

		// The handler uses the constructor's vm and runs on every unload, not only the first.
		this.Unloaded += (obj, args) => { 
			if(vm != null){
				vm.IsMenuVisible = false;
			}
		};
    }
}
