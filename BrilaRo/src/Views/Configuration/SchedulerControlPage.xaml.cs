/*
 * Connects the page's named controls to data in code once the XAML has been loaded. Each day's
 * tile layout gets its items from that day's ControlSchedulerTiles and its own item template.
 * Labels and check boxes are bound to time, status and primary/alternate charger and discharger
 * fields. All binding paths resolve against whatever BindingContext the page receives.
 */
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage : PageBase
{
   public SchedulerControlPage()
   {
      InitializeComponent();
      // This must follow InitializeComponent, because the named controls only exist after it runs.
      ApplySchedulerBindings();
   }

   private void ApplySchedulerBindings()
   {
      MondayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Monday.ControlSchedulerTiles");
      TuesdayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Tuesday.ControlSchedulerTiles");
      WednesdayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Wednesday.ControlSchedulerTiles");
      ThursdayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Thursday.ControlSchedulerTiles");
      FridayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Friday.ControlSchedulerTiles");
      SaturdayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Saturday.ControlSchedulerTiles");
      SundayTiles.SetBinding(BindableLayout.ItemsSourceProperty, "SchedulerModel.Sunday.ControlSchedulerTiles");
      // CreateTileTemplate is called once per day, so each layout gets the result of a separate
      // call.
      foreach (var day in new[] { MondayTiles, TuesdayTiles, WednesdayTiles, ThursdayTiles, FridayTiles, SaturdayTiles, SundayTiles })
         BindableLayout.SetItemTemplate(day, CreateTileTemplate());

      // nameof keeps these two paths in step with the view model's property names, while the
      // quoted paths are only checked at runtime.
      ConnectionIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(SchedulerControlPageViewModel.DeviceConnected));
      DeviceTimeLabel.SetBinding(Label.TextProperty, nameof(SchedulerControlPageViewModel.DeviceTime));
      StatusRxTimeLabel.SetBinding(Label.TextProperty, "SchedulerModel.StatusRxTime");

      ChgrPrimaryCheckBox.SetBinding(CheckBox.IsCheckedProperty, "SchedulerModel.ChgrPrimary");
      DischgrPrimaryCheckBox.SetBinding(CheckBox.IsCheckedProperty, "SchedulerModel.DischgrPrimary");
      ChgrAltCheckBox.SetBinding(CheckBox.IsCheckedProperty, "SchedulerModel.ChgrAlt");
      DischgrAltCheckBox.SetBinding(CheckBox.IsCheckedProperty, "SchedulerModel.DischgrAlt");

      RtcTimeLabel.SetBinding(Label.TextProperty, "SchedulerModel.RtcTime");
      LocalPcTimeLabel.SetBinding(Label.TextProperty, "SchedulerModel.LocalPcTime");
   }
}
