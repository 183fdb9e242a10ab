using System.Net;
using System.Net.Sockets;
using System.Collections.Concurrent;
using BrilaRo.Services.Interfaces;
using ConsoleHost;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Managers.Interfaces;
using HubStandIn;

namespace BrilaRo.HubJobs.Tests;

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

/// <summary>
/// The app pointed at a hub stand-in in this process on a free loopback port. The hub knows one verified user, who owns
/// a seed team with two devices and a second team.
/// </summary>
public sealed class AppFixture : AppFixtureBase
{
    public const string User = "demo@test.local", Password = "password1";
    public readonly Hub Hub = new();
    public readonly ConcurrentDictionary<string, int> Codes = new();
    readonly List<string> _log = new();

    public AppFixture()
    {
        Hub.Log = line => { lock (_log) _log.Add(line); };
        Hub.CodeIssued += (user, code) => Codes[user] = code;
        Hub.AddUser(User, Password, verified: true);
        Hub.AddSeedDevice(1001, 123456, "Bench A");
        Hub.AddSeedDevice(1002, 123457, "Bench B");
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Hub.StartAsync(port).GetAwaiter().GetResult();
        Start(new AppStart.Options { HubPort = (ushort)port });
        // Teams are made on the hub (the app has no page for it): the user's second team, through the app's hub service.
        Service<ITeamHubService>().AddTeamAsync(Service<IAppContextManager>().SessionId,
            new TeamAddRequest { UserId = User.ToUpperInvariant(), TeamName = "Alpha Team" }).GetAwaiter().GetResult();
        Until(() => Logged("team/add -> {\"Status\":200"), 10, "the hub adds the second team");
    }

    public override void Dispose()
    {
        base.Dispose();
        Hub.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>Runs the device stand-in of Bench A joined to the hub, as with --hub.</summary>
    public void RunHubDevice() => RunDevice(new DeviceStandIn.DeviceOptions
    {
        SystemId = 1001, Name = "Bench A", Serial = 123456, Bind = IPAddress.Parse("127.0.0.9"), IntervalMs = 1000,
        Hub = new DnsEndPoint("127.0.0.1", Hub.Port),
    });

    public bool Logged(string text) { lock (_log) return _log.Any(l => l.Contains(text)); }

    // ------------------------------------------------------------ driving the app

    /// <summary>The view model of the page on screen, once that page is a <typeparamref name="T"/> page.</summary>
    public static T Page<T>() where T : class
    {
        Until(() => ConsolePlatform.CurrentPage?.BindingContext is T, 10, $"the {typeof(T).Name} page shows");
        return (T)ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage.BindingContext);
    }

    public static bool On(string page) => ConsolePlatform.CurrentPage?.GetType().Name == page;

    /// <summary>Signs in, picks the seed team and opens the device with the given serial number; returns the dashboard's view model.</summary>
    public static BrilaRo.ViewModels.Devices.DeviceDashboardPageViewModel OpenDevice(BrilaRo.ViewModels.TeamListPageViewModel teams, string serial)
    {
        Until(() => teams.Teams.Any(t => t.TeamName == "Seed Team"), 10, "the seed team is listed");
        Run(() => teams.SelectTeamCommand.Execute(teams.Teams.First(t => t.TeamName == "Seed Team")));
        var devices = Page<BrilaRo.ViewModels.TeamDeviceListPageViewModel>();
        Until(() => devices.Devices.Count == 2, 10, "the team's devices are listed");
        Run(() => devices.SelectDeviceCommand.Execute(devices.Devices.First(d => d.SerialNumber.ToString() == serial)));
        return Page<BrilaRo.ViewModels.Devices.DeviceDashboardPageViewModel>();
    }

    /// <summary>Answers the confirmation the app asks (waits for it).</summary>
    public static void Confirm(bool yes)
    {
        Until(() => !ConsolePlatform.Alerts.IsEmpty, 10, "the app asks for confirmation");
        ConsolePlatform.Answer(yes);
        ConsolePlatform.WaitIdle();
    }

    /// <summary>Logged out, on the login page, as a user who taps Get started and Web.</summary>
    public BrilaRo.ViewModels.LoginPageViewModel ToLogin()
    {
        Run(() => Service<IMenuNavigationService>().LogoutUser());
        Until(() => On("WelcomePage"), 10, "the welcome page shows");
        Tap("Get started");
        Tap("Web");
        return Page<BrilaRo.ViewModels.LoginPageViewModel>();
    }

    /// <summary>Signs in from the login page and waits for the team list.</summary>
    public BrilaRo.ViewModels.TeamListPageViewModel SignIn(string user = User, string password = Password, bool remember = false)
    {
        var login = ToLogin();
        Run(() => { login.UserID = user; login.UserPassword = password; login.RememberMe = remember; login.SignInCommand.Execute(null); });
        return Page<BrilaRo.ViewModels.TeamListPageViewModel>();
    }
}
