using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage : PageBase
{
    /// <summary>
    /// Creates the page with its view model
    /// </summary>
    public SchedulerControlPage(SchedulerControlPageViewModel vm)
        : base(vm)
    {
        InitializeComponent();
        ApplySchedulerBindings();
    }
}
