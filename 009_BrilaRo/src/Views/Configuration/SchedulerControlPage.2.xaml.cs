using BrilaRo.ViewModels.Configuration;
using Garlelio.Localization;

namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage
{
    /// <summary>
    /// The PageBase base type comes from the XAML root element.
    /// </summary>
    public SchedulerControlPage()
    {
        InitializeComponent();
    }
}
