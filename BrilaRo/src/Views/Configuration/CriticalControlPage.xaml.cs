using System.ComponentModel;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class CriticalControlPage : PageBase
{
	private CriticalControlPageViewModel _layoutSource;

	/// <summary>
	/// InitLayout fills the named rows from the view model: it runs again whenever the view model's
	/// setup or edit mode changes, so the rows follow the data cache and the edits.
	/// </summary>
	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		if (_layoutSource != null)
		{
			_layoutSource.PropertyChanged -= OnLayoutSourceChanged;
			_layoutSource.CriticalSetup.PropertyChanged -= OnLayoutSetupChanged;
		}
		_layoutSource = ViewModel;
		if (_layoutSource != null)
		{
			_layoutSource.PropertyChanged += OnLayoutSourceChanged;
			_layoutSource.CriticalSetup.PropertyChanged += OnLayoutSetupChanged;
			// The page now has its view model: InitLayout may fill the rows.
			IsInitialized = true;
			InitLayout();
		}
	}

	private void OnLayoutSourceChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName is nameof(CriticalControlPageViewModel.IsEdit) or nameof(CriticalControlPageViewModel.CriticalSetup))
			InitLayout();
	}

	private void OnLayoutSetupChanged(object sender, PropertyChangedEventArgs e) => InitLayout();
}
