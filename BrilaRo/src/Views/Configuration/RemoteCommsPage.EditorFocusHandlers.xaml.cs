/*
 * Resizes editor fonts as focus moves: focusing sets a fixed size of 16, and losing focus shrinks
 * the editor to the "MiniTextSize" resource after 400 ms. The shared CancelToken field links the
 * two, because the next focus cancels the pending shrink so a quick refocus keeps the larger size.
 */
using System.Threading;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;


namespace BrilaRo.Views.Configuration;

public partial class RemoteCommsPage : PageBase
{
    /// <summary>
    /// The pending shrink after an editor lost focus; focusing an editor again cancels it.
    /// </summary>
    private CancellationTokenSource CancelToken;

    /// <summary>
    /// Null when BindingContext is not a RemoteCommsPageViewModel.
    /// </summary>
    private BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel ViewModel => BindingContext as BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel;

    private async void Picker_Focused(object sender, FocusEventArgs e)
    {
        if (Application.Current != null)
        {
            // The editor shows "XSmallTextSize" for 400 ms, then the same delayed shrink drops it
            // to "MiniTextSize" unless it is refocused first.
            if (Application.Current.Resources.TryGetValue("XSmallTextSize", out var myColorA))
            {
                ((Editor)sender).FontSize = Convert.ToDouble(myColorA);
                CancellationTokenSource cts = new();
                CancelToken = cts;
                await Editor_Unfocus(sender, e, cts.Token);
            }
        }
    }

    private async Task Editor_Unfocus(object? sender, FocusEventArgs? e, CancellationToken cancellationToken)
    {
        if (Application.Current != null)
        {
            // If the resource is missing, nothing waits and the font size stays as it is.
            if (Application.Current.Resources.TryGetValue("MiniTextSize", out var myColorA))
            {
                await Task.Delay(400, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                }
                else
                {
                    ((Editor)sender).FontSize = Convert.ToDouble(myColorA);
                }
            }
        }
    }

    private void Editor_Focused(object? sender, FocusEventArgs e)
    {
        // Stops the latest scheduled shrink so the 16 set below is not overwritten 400 ms later.
        CancelToken?.Cancel();
        ((Editor)sender).FontSize = 16;
    }

    private void EditorR_Unfocus(object sender, FocusEventArgs e)
    {
        CancellationTokenSource cts = new();
        CancelToken = cts;
        // Not awaited, so the handler returns at once and the resize happens after the delay.
        Editor_Unfocus(sender, e, cts.Token);
    }

    private void EditorR_Focused(object sender, FocusEventArgs e)
    {
        Editor_Focused(sender, e);
    }

    private void DischargeAllowUCPicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Any change of picker selection marks the page as being edited.
        ViewModel!.IsEdit = true;
    }
}
