using BrilaRo.ViewModels;
using Prism.Navigation;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Data.Models;
using BrilaRo.Models;
using BrilaRo.Base;

namespace BrilaRo.Views;

public partial class DeviceCellTemperaturesPage : PageBase
{
    #region Constructors
    /// <summary>
    /// Constructor. Called by the XAML Loader.
    /// </summary>
    public DeviceCellTemperaturesPage()
    {
        // Builds the controls declared in this page's XAML; named elements stay null until it
        // runs.
        InitializeComponent();
    }
    #endregion Constructors
}
