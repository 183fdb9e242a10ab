/*
 * Builds the thermal control page, placing its generated content inside a scroll view.
 */
using BrilaRo.ViewModels.Configuration;
using Prism.Navigation;

namespace BrilaRo.Views.Configuration;

public partial class ThermalControlPage : PageBase
{
    public ThermalControlPage()
    {
        InitializeComponent();
        // The scroll view lets content taller than the page scroll.
        PageContent.Add(new ScrollView { Content = CreateThermalControlContent() });
    }
}
