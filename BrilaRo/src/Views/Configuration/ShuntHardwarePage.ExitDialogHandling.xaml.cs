/*
 * While the page is shown it listens for integer dialog results on token 0. A result of 0 leaves
 * the page, and any other result keeps it open.
 */
using CommunityToolkit.Mvvm.Messaging;
using BrilaRo.Messages;
using BrilaRo.ViewModels.Configuration;

namespace BrilaRo.Views.Configuration;

public partial class ShuntHardwarePage : PageBase
{
    protected override void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // Token 0 scopes the registration, so only results sent on token 0 reach this page.
        WeakReferenceMessenger.Default.Register<DialogResultMessage<int>, int>(this, 0, OnExitDialogMessage);
    }

    protected override void OnNavigatingFrom(INavigationParameters parameters)
    {
        base.OnNavigatingFrom(parameters);

        WeakReferenceMessenger.Default.Unregister<DialogResultMessage<int>, int>(this, 0);
    }

    private void OnExitDialogMessage(object recipient, DialogResultMessage<int> message)
    {
        switch (message.Result)
        {
            case 0:
                // Unregistering before going back means no later result on token 0 reaches this
                // page.
                WeakReferenceMessenger.Default.Unregister<DialogResultMessage<int>, int>(this, 0);
                WeakReferenceMessenger.Default.Send(new SubscribeToConfigMessage());
                (BindingContext as ShuntHardwarePageViewModel)?.GoBackCommand.Execute(null);
                break;
            case 1:
                break;
        }
    }
}
