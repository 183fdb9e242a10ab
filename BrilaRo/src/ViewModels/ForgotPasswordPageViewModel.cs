/*
 * Drives a forgot-password screen. The send command checks the email, its format and the serial on
 * the main thread, and shows a localized message for the first problem it finds. If all checks
 * pass, it marks the page busy and asks the auth manager to send a reset link. The outcome is not
 * read from that call but from the auth manager's event, subscribed in the constructor. Its
 * handler shows a sent or error message, clears the busy flag and re-evaluates whether the command
 * can run. Both navigation commands return to the login view.
 */
using Garlelio.Localization;
using BrilaRo.Base;
using BrilaRo.Presenters;
using BrilaRo.Extensions;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Managers.Interfaces;
using System.Threading.Tasks;
using Garlelio.Common.Extensions;
using Garlelio.Common.Constants;
using Microsoft.Maui.Devices;
using Prism.Navigation;

namespace BrilaRo.ViewModels
{
    public partial class ForgotPasswordPageViewModel : ViewModelBase
    {
        private readonly IAuthManager _authManager;
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// Editing either input re-queries SendLinkCommand's CanExecute, even though CanSendLink
        /// only looks at IsPageBusy.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SendLinkCommand))]
        private string _userEmail;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SendLinkCommand))]
        private string _watchmonSerial;

        [ObservableProperty]
        private string _displayMessage;

        public ForgotPasswordPageViewModel(BaseServices baseServices, IAuthManager authManager, IDeviceInfo deviceInfo) : base(baseServices)
        {
            _authManager = authManager;
            _deviceInfo = deviceInfo;
            _authManager.ForgotPasswordMessagedReceived += OnForgotPasswordMessagedReceived;

            SupportLink = SupportLinks.ForgotPassword;
        }

        [RelayCommand]
        async Task NavigateBack()
        {
            await NavigationService.NavigateAsync($"../{ViewNames.Login}");
        }

        /// <summary>
        /// The command is disabled while IsPageBusy is true, which blocks a second request while a
        /// reply is still pending.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSendLink))]
        void SendLink()
        {
            InvokeOnMainThread(async () =>
            {
                // The checks run in order and only the first failing one sets DisplayMessage. For
                // example, an empty email with an empty serial shows only the email-required
                // message.
                if (string.IsNullOrEmpty(UserEmail))
                {
                    DisplayMessage = string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_Email);
                }
                else if (!UserEmail.NormalizeEmail().IsEmailValid())
                {
                    // The format check runs on the normalized email, while the request below sends
                    // UserEmail as entered.
                    DisplayMessage = AppResources.Lbl_InvalidEmailFormat;
                }
                else if (string.IsNullOrEmpty(WatchmonSerial))
                {
                    DisplayMessage = string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_WatchmonSerial);
                }
                else
                {
                    IsPageBusy = true;
                    // Setting IsPageBusy does not by itself re-query CanExecute, so this call is
                    // what disables the button.
                    SendLinkCommand.NotifyCanExecuteChanged();
                    // Clears an earlier error, so the reply handler starts from an empty message.
                    DisplayMessage = string.Empty;

                    await _authManager.SendForgotPasswordLinkAsync(new UserForgotPasswordRequestEntity()
                    {
                        Email = UserEmail,
                        SerialNo = WatchmonSerial,  
                        App = _deviceInfo.Platform.Shorten()
                    });
                }
            });
        }

        [RelayCommand]
        async Task SignIn()
        {
            await NavigationService.NavigateAsync($"../{ViewNames.Login}");
        }

        bool CanSendLink() => !IsPageBusy;

        protected override void Destroy()
        {
            // The auth manager outlives this page, so a page that is gone no longer answers replies.
            _authManager.ForgotPasswordMessagedReceived -= OnForgotPasswordMessagedReceived;
        }

        void OnForgotPasswordMessagedReceived(object sender, ResponseEntityBase e)
        {
            InvokeOnMainThread(async () =>
            {
                if (e.IsSuccess)
                {
                    // On success the handler also detaches itself, so later replies no longer
                    // change this page's message.
                    await _authManager.UnsubscribeHubTopicsAsync();
                    _authManager.ForgotPasswordMessagedReceived -= OnForgotPasswordMessagedReceived;
                    DisplayMessage = AppResources.Lbl_EmailSent;
                }
                else
                {
                    // Only statuses 404, 405 and 400 map to messages. Any other failure keeps the
                    // current message, which is empty after a send; for example, status 500 shows
                    // nothing new.
                    DisplayMessage = e.Status switch
                    {
                        404 => AppResources.Lbl_UserNotFound,
                        405 => string.Format(AppResources.Lbl_NoSerialNumberFound, WatchmonSerial),
                        400 => AppResources.Lbl_BadRequest,
                        _ => DisplayMessage
                    };
                }

                // Runs after both success and failure, so the button is enabled again either way.
                IsPageBusy = false;
                SendLinkCommand.NotifyCanExecuteChanged();
            });
        }
    }
}
