/*
 * Drives the account flows through the pages' view models against the in-process hub. These flows
 * are registration with verification, sign-in with and without remember-me, refused sign-ins and
 * registrations, the forgot-password request and account deletion. Every test starts with ToLogin,
 * called directly or through SignIn, and ToLogin logs out first. Property writes and commands go
 * through Run. Until waits for results the hub answers later. Page<T> waits for a page and returns
 * its view model, and later steps act on that instance.
 */
using System.Threading;
using BrilaRo.ViewModels;
using ConsoleHost;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using static BrilaRo.HubJobs.Tests.AppFixture;

namespace BrilaRo.HubJobs.Tests;

/// <summary>The account jobs through the pages' view models as the app joins them, against the hub stand-in.</summary>
[Collection("app")]
public class AccountTests(AppFixture app)
{
    [Fact]
    public void New_user_registers_with_a_country_from_the_list_verifies_with_the_resent_code_and_signs_in()
    {
        // The e-mail is also the user id; the hub keys users by its upper-cased form, as userId
        // shows below.
        const string email = "new.user@test.local", password = "secret123";
        var login = app.ToLogin();
        Run(() => login.RegisterCommand.Execute(null));
        // Page returns the very view model bound to the registration page, so the country check
        // below can compare instances.
        var registration = Page<RegistrationPageViewModel>();
        // With no country found from the public address (none here), the page asks for one.
        Until(() => registration.CountryCodeNotDetected, 30, "the page asks for the country");
        Run(() => { registration.UserEmail = email; registration.UserPassword = password; registration.UserConfirmPassword = password; });

        // The country comes from the searchable list page, which hands the pick back to the page that opened it.
        Run(() => registration.OpenPickerCommand.Execute(null));
        // The picker opens a separate list page; its view model is taken while registration is
        // underneath.
        var list = Page<ListSelectionPageViewModel>();
        // ListSelection may still be null right after opening, hence the null-conditional check.
        Until(() => list.ListSelection?.Count > 0, 10, "the countries are listed");
        // Query and command share one Run so the command sees the new query; "germ" matching
        // Germany shows the search ignores case.
        Run(() => { list.SearchQuery = "germ"; list.SearchCommand.Execute(null); });
        Until(() => list.ListSelection.SequenceEqual(new[] { "Germany" }), 10, "the search leaves Germany");
        Run(() => list.SelectCommand.Execute("Germany"));
        // The pick is handed back and the list closes: the same registration view model, not a new
        // one, is on top again and holds the country.
        Assert.Same(registration, Page<RegistrationPageViewModel>());
        Assert.Equal("Germany", registration.Country);

        Run(() => registration.RegisterCommand.Execute(null));
        var verification = Page<VerificationPageViewModel>();
        var userId = email.ToUpperInvariant();
        Assert.Equal(userId, verification.UserID);
        // The code issued at registration, recorded by the fixture's CodeIssued handler; kept to
        // show it is refused after a resend.
        var first = app.Codes[userId];

        Run(() => verification.ResendCodeCommand.Execute(null));
        // The resend overwrites the entry in Codes, so the wait ends once the stored code differs
        // from the first.
        Until(() => app.Codes[userId] != first, 10, "the hub sends a new code");
        Run(() => { verification.RegistrationCode = first.ToString(); verification.AuthorizeCommand.Execute(null); });
        // After the resend only the newest code verifies; the first one brings the invalid-code
        // message.
        Until(() => verification.DisplayMessage == AppResources.Lbl_InvalidRegistrationCode, 10, "the old code is refused");
        Run(() => { verification.RegistrationCode = app.Codes[userId].ToString(); verification.AuthorizeCommand.Execute(null); });
        // A correct code returns to the login page; its view model is read again rather than
        // reusing the one from ToLogin.
        login = Page<LoginPageViewModel>();

        Run(() => { login.UserID = email; login.UserPassword = password; login.SignInCommand.Execute(null); });
        Page<TeamListPageViewModel>();
        // The context holds the upper-cased id after the sign-in.
        Assert.Equal(userId, Service<IAppContextManager>().LoggedInUserId);
    }

    [Fact]
    public void Sign_in_with_remember_me_goes_straight_to_the_team_list_after_a_restart_and_without_it_to_the_login_page()
    {
        // One context object serves both rounds; Init reads it back from the preferences as at app
        // start.
        var context = Service<IAppContextManager>();
        foreach (var remember in new[] { true, false })
        {
            // SignIn goes through ToLogin, so each round first logs out what the previous round
            // left.
            app.SignIn(remember: remember);
            // A restart: the welcome page, the context read back from the preferences, then Get started.
            Run(() => context.Init());
            // The navigation task is discarded; Until below waits for the welcome page instead.
            Run(() => _ = Service<Prism.Navigation.INavigationService>().NavigateAsync("../WelcomePage", null));
            Until(() => On("WelcomePage"), 10, "the welcome page shows");
            Tap("Get started");
            // With remember-me Get started skips both the connection choice and the login page;
            // without it Web must be chosen to reach login.
            if (remember)
            {
                Until(() => On("TeamListPage"), 10, "the team list opens without signing in");
                Assert.Equal(User.ToUpperInvariant(), context.CurrentUser.UserId);
            }
            else
            {
                Tap("Web");
                Page<LoginPageViewModel>();
            }
        }
    }

    [Fact]
    public void Sign_in_shows_the_pages_message_for_a_wrong_password_an_empty_password_and_an_unverified_user()
    {
        app.Hub.AddUser("unverified@test.local", "password2", verified: false);
        // Three refusals that all show the same invalid-credentials message: a wrong password, an
        // empty password, and a user the hub holds as unverified.
        var cases = new[] { (User, "wrong-password"), (User, ""), ("unverified@test.local", "password2") };
        var login = app.ToLogin();
        foreach (var (user, password) in cases)
        {
            // DisplayMessage is cleared first so the wait sees this case's message and not the one
            // left by the previous case.
            Run(() => { login.DisplayMessage = null; login.UserID = user; login.UserPassword = password; login.SignInCommand.Execute(null); });
            // Waiting for IsPageBusy to drop as well lets the page check below run after the
            // sign-in has finished.
            Until(() => login.DisplayMessage == AppResources.Lbl_InvalidCredentials && !login.IsPageBusy, 10, $"{user}/{password} is refused");
            Assert.True(On("LoginPage"));
        }
    }

    [Fact]
    public void Sign_in_is_answered_by_the_login_page_on_screen_alone_after_a_detour_to_registration()
    {
        // The first login view model; the sign-in from registration opens a new login page with
        // its own view model.
        var left = app.ToLogin();
        Run(() => left.RegisterCommand.Execute(null));
        var registration = Page<RegistrationPageViewModel>();
        Run(() => registration.SignInCommand.Execute(null));
        var login = Page<LoginPageViewModel>();
        Assert.NotSame(left, login);

        Run(() => { login.UserID = User; login.UserPassword = "wrong-password"; login.SignInCommand.Execute(null); });
        Until(() => login.DisplayMessage == AppResources.Lbl_InvalidCredentials && !login.IsPageBusy, 10, "the wrong password is refused");
        // The earlier login view model gets no message: only the page on screen answers the
        // sign-in.
        Assert.True(string.IsNullOrEmpty(left.DisplayMessage));
    }

    [Fact]
    public void Registration_shows_the_pages_message_for_an_empty_email_and_an_email_in_use()
    {
        var login = app.ToLogin();
        Run(() => login.RegisterCommand.Execute(null));
        var registration = Page<RegistrationPageViewModel>();
        Until(() => registration.CountryCodeNotDetected, 30, "the page asks for the country");
        // Everything except the e-mail is filled, so the first attempt fails on the e-mail alone.
        Run(() => { registration.UserPassword = registration.UserConfirmPassword = "secret123"; registration.Country = "Germany"; });

        Run(() => registration.RegisterCommand.Execute(null));
        // The expected text is the required-field template filled with the e-mail field's title.
        Until(() => registration.DisplayMessage == string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_Email), 10, "the empty e-mail is named");
        // User is the fixture's verified account, so the hub already knows this e-mail.
        Run(() => { registration.UserEmail = User; registration.RegisterCommand.Execute(null); });
        Until(() => registration.DisplayMessage == AppResources.Lbl_EmailAlreadyInUse, 10, "the hub refuses the e-mail in use");
        Assert.True(On("RegistrationPage"));
    }

    [Fact]
    public void Forgot_password_checks_the_fields_sends_the_request_and_confirms()
    {
        var login = app.ToLogin();
        Run(() => login.ForgotPasswordCommand.Execute(null));
        var forgot = Page<ForgotPasswordPageViewModel>();

        // With no field filled, the e-mail is the one reported.
        Run(() => forgot.SendLinkCommand.Execute(null));
        Until(() => forgot.DisplayMessage == string.Format(AppResources.Lbl_FieldRequired, AppResources.Title_Email), 10, "the empty e-mail is named");
        // The hub knows no device with serial 999; the fixture seeded 123456 for Bench A.
        Run(() => { forgot.UserEmail = User; forgot.WatchmonSerial = "999"; forgot.SendLinkCommand.Execute(null); });
        Until(() => forgot.DisplayMessage == string.Format(AppResources.Lbl_NoSerialNumberFound, "999"), 10, "an unknown serial is refused");
        Run(() => { forgot.WatchmonSerial = "123456"; forgot.SendLinkCommand.Execute(null); });
        Until(() => forgot.DisplayMessage == AppResources.Lbl_EmailSent, 10, "the page confirms");
        // The hub's log shows the request arrived with both the e-mail and the serial.
        Assert.True(app.Logged($"password reset link for {User} (serial 123456)"));
    }

    [Fact]
    public void Account_deletion_hands_a_mail_to_the_mail_app()
    {
        var login = app.ToLogin();
        // The app's output is captured in a StringWriter; the finally puts the old writer back
        // even when the wait fails, so later tests write to it again.
        var shown = new StringWriter();
        var out0 = ConsolePlatform.Out;
        ConsolePlatform.Out = shown;
        try
        {
            Run(() => login.RequestAccountDeletionCommand.Execute(null));
            // The composed mail shows up in the output under a [mail] tag.
            Until(() => shown.ToString().Contains("[mail]"), 10, "the mail is composed");
        }
        finally { ConsolePlatform.Out = out0; }
        Assert.Contains("to: info@vendor.example subject: Account Deletion Request", shown.ToString());
    }
}
