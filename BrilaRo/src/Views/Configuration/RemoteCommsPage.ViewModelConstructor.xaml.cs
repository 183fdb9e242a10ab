/*
 * Builds the remote comms page, handing its view model to PageBase before InitializeComponent
 * loads the markup.
 */
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class RemoteCommsPage : PageBase
{
    public RemoteCommsPage(RemoteCommsPageViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
