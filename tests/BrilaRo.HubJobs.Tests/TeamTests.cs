/*
 * Covers teams, devices and logging out against the in-process hub. The first test lists, sorts,
 * searches and picks teams and devices until the device dashboard opens. The second logs out from
 * three places, answering No and then Yes. The last two send a forced logout from the hub, once to
 * a signed-in user and once to a user remembered from an earlier run who has not signed in since.
 * The fixture seeded Seed Team, which holds Bench A and Bench B, and Alpha Team. Results are read
 * from the view models, the current page and the hub's log.
 */
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Devices;
using ConsoleHost;
using Garlelio.Core.Communication.MQTT.Hub;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Entities.Response;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using static BrilaRo.HubJobs.Tests.AppFixture;

namespace BrilaRo.HubJobs.Tests;

/// <summary>Teams, their devices, and logging out against the hub stand-in.</summary>
[Collection("app")]
public class TeamTests(AppFixture app)
{
    /// <summary>
    /// Turns the items into an array of their shown names, so Assert.Equal compares order as well
    /// as content.
    /// </summary>
    static string[] Names<T>(IEnumerable<T> items, Func<T, string> name) => items.Select(name).ToArray();

    [Fact]
    public void Teams_and_their_devices_are_searched_sorted_and_picked_and_the_dashboard_opens_with_the_hubs_device()
    {
        var teams = app.SignIn();
        Until(() => teams.Teams.Count == 2, 10, "the user's two teams are listed");
        // The first listing is ascending by name: Alpha Team before Seed Team.
        Assert.Equal(new[] { "Alpha Team", "Seed Team" }, Names(teams.Teams, t => t.TeamName));
        Run(() => teams.SortCommand.Execute(null));
        Assert.Equal(new[] { "Seed Team", "Alpha Team" }, Names(teams.Teams, t => t.TeamName));
        // "seed" finds Seed Team, so the team search ignores case.
        Run(() => { teams.SearchQuery = "seed"; teams.SearchCommand.Execute(null); });
        Assert.Equal(new[] { "Seed Team" }, Names(teams.Teams, t => t.TeamName));

        // After the search Seed Team is the only entry, at index 0.
        Run(() => teams.SelectTeamCommand.Execute(teams.Teams[0]));
        var devices = Page<TeamDeviceListPageViewModel>();
        Until(() => devices.Devices.Count == 2, 10, "the team's devices are listed");
        Assert.Equal(new[] { "Bench A", "Bench B" }, Names(devices.Devices, d => d.Name));
        Run(() => devices.SortCommand.Execute(null));
        // The device sort is waited for, unlike the team sort above.
        Until(() => devices.Devices[0].Name == "Bench B", 5, "the devices are sorted descending");
        // The device search also matches serial numbers: 123457 is Bench B's.
        Run(() => { devices.SearchQuery = "123457"; devices.SearchCommand.Execute(null); });
        Assert.Equal(new[] { "Bench B" }, Names(devices.Devices, d => d.Name));

        Run(() => devices.SelectDeviceCommand.Execute(devices.Devices[0]));
        var dashboard = Page<DeviceDashboardPageViewModel>();
        Until(() => dashboard.Device != null, 10, "the dashboard loads the device");
        // Name, serial and id are those the fixture seeded for Bench B.
        Assert.Equal(("Bench B", 123457, 1002), (dashboard.Device.Name, dashboard.Device.SerialNumber, dashboard.Device.Id));
        // The hub's log records the pick with the upper-cased user, the team and the serial.
        Until(() => app.Logged("pick: user DEMO@TEST.LOCAL team 1 serial 123457"), 10, "the hub is told of the pick");
    }

    [Fact]
    public void Logging_out_from_the_menu_the_status_icon_and_the_team_list_asks_first_and_returns_to_the_welcome_page()
    {
        var context = Service<IAppContextManager>();
        // Turns a command into a logout action that runs the command through Run each time it is
        // called.
        static Action Execute(System.Windows.Input.ICommand command) => () => Run(() => command.Execute(null));
        // Each entry reaches its starting point and returns the logout action, so the same action
        // can be used twice: first answered No, then Yes.
        var entries = new (string From, Func<Action> Open)[]
        {
            ("menu", () => { OpenDevice(app.SignIn(), "123456"); return Execute(Service<MenuViewViewModel>().Logout); }),
            // The transport icon in the footer of a page that shows the status icons, and the team list's header label, as the user taps them.
            ("status icon", () =>
            {
                // The status icons are tapped on the cell voltages page, reached from the
                // dashboard.
                OpenDevice(app.SignIn(), "123456");
                Tap("Cell voltages");
                Until(() => On("DeviceCellVoltagesPage"), 10, "the cell voltages page shows");
                return () => Tap("ic_status_mqtt_connection");
            }),
            ("team list", () => { app.SignIn(); return () => Tap(AppResources.Btn_Logout); }),
        };
        foreach (var (from, open) in entries)
        {
            var logout = open();
            // The page's type name is kept to check that No leaves the user on it.
            var page = ConsolePlatform.CurrentPage.GetType().Name;
            logout();
            // Confirm waits for the question and answers it; No must keep both the page and the
            // signed-in user.
            Confirm(false);
            Assert.True(On(page), $"{from}: No keeps the page");
            Assert.NotNull(context.LoggedInUserId);

            // The same action again, now answered Yes: the welcome page shows and the user id is
            // cleared.
            logout();
            Confirm(true);
            Until(() => On("WelcomePage"), 10, $"{from}: the welcome page shows");
            Assert.Null(context.LoggedInUserId);
        }
    }

    [Fact]
    public void A_forced_logout_from_the_hub_returns_to_the_welcome_page()
    {
        // A user of its own, so the hub pushes only to this sign-in's session.
        app.Hub.AddUser("forced@test.local", "password3", verified: true);
        app.SignIn("forced@test.local", "password3");
        // The hub must report the push as done; the app then drops to the welcome page without any
        // tap.
        Assert.True(app.Hub.ForceLogoutAsync("forced@test.local").GetAwaiter().GetResult());
        Until(() => On("WelcomePage"), 10, "the welcome page shows");
        Assert.Null(Service<IAppContextManager>().LoggedInUserId);
    }

    [Fact]
    public void A_forced_logout_from_the_hub_reaches_a_remembered_user_who_has_not_signed_in_since_the_restart()
    {
        // What a remember-me sign-in of the last run left behind; this run never signs in.
        const string user = "remembered@test.local";
        app.Hub.AddUser(user, "password4", verified: true);
        var context = Service<IAppContextManager>();
        Run(() =>
        {
            // The state a remember-me sign-in leaves behind: the user, the remember flag, the MQTT
            // connection and the team list as the saved page, with earlier pages reset.
            context.SetCurrentUser(new UserLogonResponseEntity { UserId = user.ToUpperInvariant(), Email = user });
            context.SetRememberLogin(true);
            context.SetCurrentConnection(TransportModes.MQTT);
            context.ResetPreviousPages();
            context.SetCurrentPage("../TeamListPage");
        });
        // A restart: a new session, the hub service made at start, the context read back, then Get started.
        SessionIdMaker.Build(true);
        // The new hub service is not kept; only constructing it over the app's MQTT service is
        // wanted here.
        _ = new AuthHubService(Service<IMqttService>());
        Run(() => context.Init());
        Run(() => _ = Service<Prism.Navigation.INavigationService>().NavigateAsync("../WelcomePage", null));
        Until(() => On("WelcomePage"), 10, "the welcome page shows");
        Tap("Get started");
        // With the remembered login, Get started opens the team list directly.
        var teams = Page<TeamListPageViewModel>();

        // The connection choice asks the hub for the team list: this session's first request.
        Run(() => teams.NavigateBackCommand.Execute(null));
        Until(() => On("ConnectionSelectionPage"), 10, "the connection choice shows");
        Tap("Web");
        // The team list is only accepted once Seed Team appears, which shows the hub answered this
        // session's request before the forced logout.
        Until(() => ConsolePlatform.CurrentPage.BindingContext is TeamListPageViewModel t && t.Teams.Any(x => x.TeamName == "Seed Team"), 10,
            "the hub lists the user's team");

        // The forced logout reaches the app although nobody signed in during this run, and the
        // context's user id ends null.
        Assert.True(app.Hub.ForceLogoutAsync(user).GetAwaiter().GetResult(), "the hub knows the session");
        Until(() => On("WelcomePage"), 10, "the welcome page shows");
        Assert.Null(context.LoggedInUserId);
    }
}
