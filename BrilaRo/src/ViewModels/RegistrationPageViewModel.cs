/*
 * Runs the registration screen: it collects an email, a password with its confirmation and a
 * country, checks them, and sends a registration request through the auth manager. The outcome
 * does not come from the awaited RegisterAsync call but later, through the manager's
 * RegistrationMessageReceived event. On construction it loads the country list and starts an agent
 * lookup whose country code preselects the country label. The user can also choose a country on
 * ListSelectionPage, whose choice comes back as "SelectedFromList" in OnNavigatedTo. IsPageBusy
 * blocks Register and SignIn from the moment a request is sent until the event handler clears it,
 * and a successful reply moves on to VerificationPage with the user id.
 */
using System.ComponentModel.DataAnnotations;

using Garlelio.Common.Constants;
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data;
using Garlelio.Data.Interfaces;
using Garlelio.Data.Models;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

using BrilaRo.Base;
using BrilaRo.Extensions;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism;
using Prism.Navigation;



namespace BrilaRo.ViewModels;

public partial class RegistrationPageViewModel : ViewModelBase
{
    private readonly IAuthManager _authManager;
    private readonly IDeviceInfo _deviceInfo;
    private readonly ICountryService _countryService;
    private readonly IAppDialogService _appDialogService;
    private readonly IWhatIsMyAgent _whatIsMyAgent;

    /// <summary>
    /// Each change to the email, password or confirmation re-queries RegisterCommand's CanExecute
    /// through the generated property setter.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RegisterCommand))]
    private string _userEmail;


    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RegisterCommand))]
    private string _userPassword;


    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RegisterCommand))]
    private string _userConfirmPassword;

    [ObservableProperty]
    private string _displayMessage;

    /// <summary>
    /// Holds a country label, not a code: it is filled from CountryModel.Label and later matched
    /// against Label to find the code.
    /// </summary>
    [ObservableProperty]
    private string _country;

    /// <summary>
    /// Set to true when the agent lookup yields an empty or null country code.
    /// </summary>
    [ObservableProperty]
    private bool _countryCodeNotDetected;

    /// <summary>
    /// Loaded once in the constructor. Value carries the country code and Label the display text
    /// used by Country and by the picker.
    /// </summary>
    private List<CountryModel> _countries;


    public RegistrationPageViewModel(BaseServices baseServices,
                                     IAuthManager authManager,
                                     IDeviceInfo deviceInfo,
                                     ICountryService countryService,
                                     IAppDialogService appDialogService,
                                     IWhatIsMyAgent whatIsMyAgent) : base(baseServices)
    {
        _authManager = authManager;
        _deviceInfo = deviceInfo;
        _countryService = countryService;
        _appDialogService = appDialogService;
        _whatIsMyAgent = whatIsMyAgent;
        // Subscribed before any request can be sent, so no reply is missed. It is removed again
        // after a successful reply or in Destroy.
        _authManager.RegistrationMessageReceived += OnRegistrationMessageReceived;

        _countries = _countryService.GetCountryList();
        // With no options given, the continuation runs whether GetDetails succeeded or failed. It
        // reads CountryCode from the agent object, not from the task's result.
        _whatIsMyAgent.GetDetails()
             .ContinueWith(t =>
             {
                 CountryCodeNotDetected = string.IsNullOrEmpty(_whatIsMyAgent.CountryCode);
                 // A detected code with no entry whose Value matches leaves Country empty.
                 // Register then stops with "Select country." until the user picks a country.
                 Country = _countries.FirstOrDefault(c => c.Value == _whatIsMyAgent.CountryCode)?.Label ?? string.Empty;
             });

        SupportLink = SupportLinks.Login;
    }





    [RelayCommand]
    private async Task NavigateBack()
    {
        await NavigationService.NavigateAsync("../LoginPage");
    }

    /// <summary>
    /// Navigates the same way as NavigateBack, but it is disabled while a registration request is
    /// pending.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRegisterOrSignIn))]
    private async Task SignIn()
    {
        await NavigationService.NavigateAsync("../LoginPage");
    }

    [RelayCommand(CanExecute = nameof(CanRegisterOrSignIn))]
    private void Register()
    {

        // The checks run in a fixed order, and the first failure sets a single message and stops.
        // For example, a 7-character password that also differs from its confirmation shows only
        // the password criteria message.
        InvokeOnMainThread(async () =>
        {
            if (string.IsNullOrEmpty(UserEmail))
            {
                DisplayMessage = string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_Email);
                return;
            }
            else if (! UserEmail.NormalizeEmail().IsEmailValid())
            {
                DisplayMessage = AppResources.Lbl_InvalidEmailFormat;
                return;
            }

            if (string.IsNullOrEmpty(UserPassword))
            {
                DisplayMessage = string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_Password);
                return;
            }
            else if (UserPassword.Length < 8)
            {
                DisplayMessage = AppResources.Lbl_PasswordCriteriaMessage;
                return;
            }
            else if (UserPassword != UserConfirmPassword)
            {
                DisplayMessage = AppResources.Lbl_PasswordMatchMessage;
                return;
            }

            if (string.IsNullOrEmpty(Country))
            {
                DisplayMessage = "Select country.";
                return;
            }

            // The page stays busy after RegisterAsync returns. Only OnRegistrationMessageReceived
            // clears the flag and re-enables both commands.
            IsPageBusy = true;
            RegisterCommand.NotifyCanExecuteChanged();
            SignInCommand.NotifyCanExecuteChanged();
            DisplayMessage = string.Empty;
            // When the agent found no code, the code is looked up by a case-insensitive match
            // between Country and each entry's Label, for example a label chosen on the picker
            // page.
            await _authManager.RegisterAsync(new UserRegistrationRequestEntity
            {
                                       Email = UserEmail,
                                       Password = UserPassword,
                                       App = _deviceInfo.Platform.Shorten(),
                                       IpAddress = _whatIsMyAgent.IpAddress,
                                       CountryCode = string.IsNullOrEmpty( _whatIsMyAgent.CountryCode ) 
                                                                 ? _countries.FirstOrDefault( x => x.Label.ToLower() == Country.ToLower() )!.Value 
                                                                 : _whatIsMyAgent.CountryCode

                                   }
            );
        });
    }

    /// <summary>
    /// Shared by Register and SignIn, so both are disabled during a pending registration.
    /// </summary>
    private bool CanRegisterOrSignIn() => !IsPageBusy;

    /// <summary>
    /// All work is sent to the main thread because it changes bound properties and navigates.
    /// </summary>
    private void OnRegistrationMessageReceived(object sender, UserRegistrationResponseEntity e)
    {
        InvokeOnMainThread(async () =>
        {
            if (e.IsSuccess)
            {
                // On success the handler detaches itself before navigating, so later replies no
                // longer reach this instance.
                await _authManager.UnsubscribeHubTopicsAsync();
                _authManager.RegistrationMessageReceived -= OnRegistrationMessageReceived;

                var navigationParams = new NavigationParameters();
                navigationParams.Add("UserId", e.UserId);

                await NavigationService.NavigateAsync("../VerificationPage", navigationParams);
            }
            else
            {
                // Status 402 shows the pending message, 406 the password criteria message and 409
                // the email-in-use message. Any other failing status keeps the current message,
                // which Register set to empty before sending.
                DisplayMessage = e.Status == 402
                                     ? AppResources.Lbl_PendingRegistrationMessage
                                     : e.Status == 406
                                         ? AppResources.Lbl_PasswordCriteriaMessage
                                         : e.Status == 409
                                             ? AppResources.Lbl_EmailAlreadyInUse
                                             : DisplayMessage;
            }

            // Reached on both success and failure, so the commands are always re-enabled once a
            // reply arrives.
            IsPageBusy = false;
            RegisterCommand.NotifyCanExecuteChanged();
            SignInCommand.NotifyCanExecuteChanged();
        });
    }

    [RelayCommand]
    private async Task OpenPicker()
    {
        // Only the labels are passed. The selected label comes back through "SelectedFromList" and
        // is stored as Country.
        var navigationParameters = new NavigationParameters
                                   {
                                       { "ListSelection", _countries.Select(x => x.Label).ToArray() }
                                   };

        await NavigationService.NavigateAsync("ListSelectionPage", navigationParameters);
    }

    protected override void OnNavigatedTo( INavigationParameters parameters )
    {
        // Country is updated before the base handling runs. If the parameter is absent, the
        // current selection is kept.
        if (parameters.TryGetValue<string>("SelectedFromList", out var selectedCountry))
        {
            Country = selectedCountry;
        }

        base.OnNavigatedTo( parameters );

    }

    protected override void Destroy()
    {
        // The auth manager outlives this page, so a page that is gone no longer answers replies.
        _authManager.RegistrationMessageReceived -= OnRegistrationMessageReceived;
    }
}
