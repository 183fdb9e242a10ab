using Garlelio.Data.Models;
using Garlelio.Localization;
using BrilaRo.Base;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class ShuntHardwarePage : PageBase
{
    public ShuntHardwarePage()
    {
        // Builds the XAML-declared controls; named elements stay null until this runs.
        InitializeComponent();
    }
}
