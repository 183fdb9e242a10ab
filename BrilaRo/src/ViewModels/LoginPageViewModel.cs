/*
 * Drives a login screen. It collects a user ID, password and remember-me choice, then sends a
 * logon request through the auth manager. The outcome is not taken from that call's return; it
 * arrives later through the manager's LoginMessageReceived event. SignIn marks the page busy,
 * which disables the sign-in and register commands, and the event handler (or the
 * ArgumentNullException path) clears the flag and re-enables them. On success the handler stores
 * the user and the remember choice, unsubscribes, and navigates to the team list. Destroy detaches
 * the handler.
 */
using Garlelio.Common.Enums;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using BrilaRo.Base;
using BrilaRo.Controls;
using BrilaRo.Extensions;
using BrilaRo.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft;
using Microsoft.Maui.Devices;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Runtime;
using System.Threading.Tasks;
using Device = Microsoft.Maui.Controls.Device;

namespace BrilaRo.ViewModels
{
    public partial class LoginPageViewModel : ViewModelBase
    {
        private readonly IAuthManager _authManager;
        private readonly IDeviceInfo _deviceInfo;

        public LoginPageViewModel(BaseServices baseServices, IAuthManager authManager, IDeviceInfo deviceInfo)
            : base(baseServices)
        {
            _authManager = authManager;
            _deviceInfo = deviceInfo;

            // Sign-in results reach this page only through this event, so it is attached before
            // any sign-in can complete.
            _authManager.LoginMessageReceived += OnLoginMessageReceived;

            SupportLink = Garlelio.Common.Constants.SupportLinks.Login;
        }

        /// <summary>
        /// Edits re-query SignInCommand's CanExecute, though CanSignInOrRegister itself only checks
        /// IsPageBusy.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SignInCommand))]
        private string _userID;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SignInCommand))]
        private string _userPassword;

        [ObservableProperty]
        private bool _rememberMe;

        [ObservableProperty]
        private string _displayMessage;

        #region Commands

        [RelayCommand]
        private async Task NavigateBack()
        {
            NavigationParameters navParams = new NavigationParameters
            {
                { "ShowConnectionModeModal", "" }
            };
            // The leading ../ makes Prism replace this page in the stack rather than push the
            // welcome page on top of it.
            await NavigationService.NavigateAsync("../WelcomePage", navParams);
        }

        [RelayCommand(CanExecute = nameof(CanSignInOrRegister))]
        private async Task Register()
        {
            await NavigationService.NavigateAsync("../RegistrationPage");
        }

        [RelayCommand(CanExecute = nameof(CanSignInOrRegister))]
        private void SignIn()
        {
            // Runs on the main thread because it sets bound properties and raises
            // CanExecuteChanged; SignIn returns before the logon finishes.
            InvokeOnMainThread(async () =>
            {
                IsPageBusy = true;
                // IsPageBusy is set first so that CanSignInOrRegister returns false when these
                // notifications re-query it, disabling both commands until a reply or error clears
                // the flag.
                SignInCommand.NotifyCanExecuteChanged();
                RegisterCommand.NotifyCanExecuteChanged();
                DisplayMessage = string.Empty;

                // The user ID is upper-cased with null treated as empty, so "jdoe" is sent as
                // "JDOE"; the password is passed unchanged.
                UserLogonRequestEntity requestEntity = new UserLogonRequestEntity
                {
                    UserId = (UserID ?? string.Empty).ToUpper(),
                    Password = UserPassword,
                    App = _deviceInfo.Platform.Shorten(),
                    Env = AppEnvironment.mob.ToString()
                };
                try
                {
                    // Completing this call does not mean the user is signed in; success or failure
                    // is handled in OnLoginMessageReceived.
                    await _authManager.LogonAsync(requestEntity);
                }
                catch (ArgumentNullException)
                {
                    // An empty password is not sent (it cannot be encrypted), so no reply will come.
                    DisplayMessage = AppResources.Lbl_InvalidCredentials;
                    // No event follows this failure, so the busy state is reset here or both
                    // commands would stay disabled.
                    IsPageBusy = false;
                    SignInCommand.NotifyCanExecuteChanged();
                    RegisterCommand.NotifyCanExecuteChanged();
                }
            });
        }

        [RelayCommand]
        private async Task ForgotPassword()
        {
            await NavigationService.NavigateAsync("../ForgotPasswordPage");
        }

        [RelayCommand]
        private async Task RequestAccountDeletion()
        {
            // On devices that cannot compose mail the command does nothing and shows no message.
            if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
            {
                string subject = "Account Deletion Request";
                string[] recipients = new[] { "info@vendor.example" };

                var message = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
                {
                    Subject = subject,
                    BodyFormat = Microsoft.Maui.ApplicationModel.Communication.EmailBodyFormat.PlainText,
                    To = new System.Collections.Generic.List<string>(recipients)                    
                };

                await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
            }
        }

        [RelayCommand]
        private void Remember()
        {
            // Toggles the flag; its value is read only when a successful login message arrives.
            if (RememberMe == false) RememberMe = true;
            else RememberMe = false;
        }

        #endregion Commands

        #region Get

        private bool CanSignInOrRegister()
        {
            // Shared by sign-in and register, so both are disabled while a logon is pending.
            return !IsPageBusy;
        }

        #endregion Get

        #region Life Cycle

        protected override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        protected override void Destroy()
        {
            // The auth manager outlives this page, so a page that is gone no longer answers logins.
            _authManager.LoginMessageReceived -= OnLoginMessageReceived;
        }

        #endregion

        private void OnLoginMessageReceived(object sender, UserLogonResponseEntity e)
        {
            InvokeOnMainThread(async () =>
            {
                if (e.IsSuccess)
                {
                    AppContextManager.SetCurrentUser(e);
                    AppContextManager.SetRememberLogin(RememberMe);

                    // Unsubscribe from this topic to stop receiving more of the same messages
                    await _authManager.UnsubscribeHubTopicsAsync();
                    // Detaching here as well as in Destroy stops a later success message from
                    // navigating again while this page still exists.
                    _authManager.LoginMessageReceived -= OnLoginMessageReceived;

                    NavigationParameters navParams = new NavigationParameters
                    {
                        { "LoadedTeams", true },
                    };

                    // Page history is cleared and the team list recorded as current before
                    // navigating, so the context's history starts from the team list.
                    AppContextManager.ResetPreviousPages();
                    AppContextManager.SetCurrentPage("../TeamListPage");
                    await NavigationService.NavigateAsync("../TeamListPage", navParams);
                }
                else
                {
                    DisplayMessage = AppResources.Lbl_InvalidCredentials;
                }
                // Reached on both outcomes, so the busy flag and command states are restored even
                // after a failed login.
                IsPageBusy = false;
                SignInCommand.NotifyCanExecuteChanged();
                RegisterCommand.NotifyCanExecuteChanged();
            });
        }
    }
}
