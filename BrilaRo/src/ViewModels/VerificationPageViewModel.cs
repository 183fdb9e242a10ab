/*
 * Runs the code verification screen for a newly registered user, whose id arrives as the "UserId"
 * navigation parameter. Authorize checks that the entered code parses as an integer and sends it
 * through the auth manager, and ResendCode asks for a new code. The results of both come back
 * through two auth manager events rather than from the awaited calls. Each action sets IsPageBusy,
 * and the matching event handler clears it and re-queries AuthorizeCommand's CanExecute. A
 * successful verification unsubscribes from hub topics, detaches both handlers and returns to
 * LoginPage.
 */
using Garlelio.Common.Constants;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

using BrilaRo.Base;
using BrilaRo.Extensions;
using BrilaRo.Services;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;



namespace BrilaRo.ViewModels;

public partial class VerificationPageViewModel : ViewModelBase
{
    private readonly IAuthManager _authManager;
    private readonly IDeviceInfo _deviceInfo;

    /// <summary>
    /// Filled in OnNavigatedTo from the "UserId" value that RegistrationPageViewModel passes after
    /// a successful registration.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AuthorizeCommand))]
    private string _userID;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AuthorizeCommand))]
    private string _registrationCode;

    [ObservableProperty]
    private string _displayMessage;

    public VerificationPageViewModel(BaseServices baseServices,
        IAuthManager authManager,
        IDeviceInfo deviceInfo) : base(baseServices)
    {
        _authManager = authManager;
        _deviceInfo = deviceInfo;
        // Both handlers are attached for this instance's whole life. They are removed after a
        // successful verification, or when the page is destroyed.
        _authManager.RegistrationVerifyMessageReceived += OnRegistrationVerificationMessageReceived;
        _authManager.ResendRegistrationCodeMessageReceived += OnResendRegistrationCodeMessageReceived;
        SupportLink = SupportLinks.Login;
    }


    [RelayCommand]
    private async Task NavigateBack()
    {
        await NavigationService.NavigateAsync("../LoginPage");
    }

    [RelayCommand(CanExecute = nameof(CanAuthorize))]
    private void Authorize()
    {
        InvokeOnMainThread(async () =>
        {
            // Emptiness is checked first. A code that is not a number fitting in Int32 gets the
            // invalid code message.
            if (string.IsNullOrEmpty(RegistrationCode))
            {
                DisplayMessage = string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_RegistrationCode);
                return;
            }

            // Parsing drops leading zeros, so an entered "0123" is sent as 123.
            if (!int.TryParse(RegistrationCode, out var code))
            {
                DisplayMessage = AppResources.Lbl_InvalidRegistrationCode;
                return;
            }

            // Authorize stays disabled until OnRegistrationVerificationMessageReceived clears the
            // flag.
            IsPageBusy = true;
            AuthorizeCommand.NotifyCanExecuteChanged();
            DisplayMessage = string.Empty;
            await _authManager.VerifyAsync(new UserRegistrationVerifyRequestEntity
                                          {
                                              UserId = UserID,
                                              RegistrationCode = code
                                          }
            );
        });
    }


    /// <summary>
    /// Has no CanExecute, so it can run while the page is busy. The busy flag it sets is cleared
    /// only by the resend reply.
    /// </summary>
    [RelayCommand]
    private void ResendCode()
    {
        InvokeOnMainThread(async () =>
        {
            // Unlike Authorize, it leaves any earlier message on screen.
            IsPageBusy = true;
            AuthorizeCommand.NotifyCanExecuteChanged();
            await _authManager.ResendRegistrationCodeAsync(new UserResendRegistrationCodeRequestEntity
                                          {
                                              UserId = UserID,
                                              App = _deviceInfo.Platform.Shorten()
                                          }
            );
        });
    }


    /// <summary>
    /// Controls only AuthorizeCommand; ResendCode is not gated by it.
    /// </summary>
    private bool CanAuthorize() => !IsPageBusy;

    protected override void OnNavigatedTo(INavigationParameters parameters)
    {
        // The base handling runs first. If "UserId" is absent, UserID keeps its earlier value.
        base.OnNavigatedTo(parameters);

        if (parameters.TryGetValue<string>("UserId", out var paramId))
        {
            UserID = paramId;
        }
    }

    protected override void Destroy()
    {
        _authManager.RegistrationVerifyMessageReceived -= OnRegistrationVerificationMessageReceived;
        _authManager.ResendRegistrationCodeMessageReceived -= OnResendRegistrationCodeMessageReceived;
    }

    /// <summary>
    /// Work is sent to the main thread because it changes bound properties and navigates.
    /// </summary>
    private void OnRegistrationVerificationMessageReceived(object sender, UserRegistrationVerifyResponseEntity e)
    {
        InvokeOnMainThread(async () =>
        {
            if (e.IsSuccess)
            {
                // Both handlers are detached before navigating, so replies that arrive later do
                // not reach this instance.
                await _authManager.UnsubscribeHubTopicsAsync();
                _authManager.RegistrationVerifyMessageReceived -= OnRegistrationVerificationMessageReceived;
                _authManager.ResendRegistrationCodeMessageReceived -= OnResendRegistrationCodeMessageReceived;

                await NavigationService.NavigateAsync("../LoginPage");
            }
            else
            {
                // Status 404 shows user not found, 400 an invalid code and 406 an expired code.
                // Any other failing status leaves the message empty, as Authorize cleared it
                // before sending.
                switch (e.Status)
                {
                    case 404:
                        DisplayMessage = AppResources.Lbl_UserNotFound;
                        break;
                    case 400:
                        DisplayMessage = AppResources.Lbl_InvalidRegistrationCode;
                        break;
                    case 406:
                        DisplayMessage = AppResources.Lbl_RegistrationCodeExpired;
                        break;
                }
            }

            // Runs after both branches, so Authorize is re-enabled once any reply arrives.
            IsPageBusy = false;
            AuthorizeCommand.NotifyCanExecuteChanged();
        });
    }

    /// <summary>
    /// The reply's contents are not read. It only ends the busy state that ResendCode started.
    /// </summary>
    private void OnResendRegistrationCodeMessageReceived(object sender, UserResendRegistrationCodeResponseEntity e)
    {
        InvokeOnMainThread(() =>
        {
            IsPageBusy = false;
            AuthorizeCommand.NotifyCanExecuteChanged();
        });
    }
}
