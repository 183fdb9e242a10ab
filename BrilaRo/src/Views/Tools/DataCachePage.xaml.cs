/*
 * Code-behind page whose constructor only loads its XAML-defined layout.
 */
using Garlelio.Common.Enums;

namespace BrilaRo.Views.Tools;

public partial class DataCachePage : PageBase
{
    public DataCachePage()
    {
        InitializeComponent();
    }
}
