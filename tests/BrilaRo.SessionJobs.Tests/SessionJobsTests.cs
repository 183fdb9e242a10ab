// The start, session, menu and tools jobs, through the view models as the app joins them, with the device stand-in in-process.
using BrilaRo.Base;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Tools;
using BrilaRo.Views;
using BrilaRo.Views.Tools;
using ConsoleHost;
using DeviceStandIn;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Localization;
using Garlelio.Managers;
using Garlelio.Managers.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace BrilaRo.SessionJobs.Tests;

/// <summary>The app and the device stand-in, whose log the tests read.</summary>
public sealed class AppFixture : AppFixtureBase
{
    /// <summary>
    /// Lines the in-process device writes, added under a lock on the list itself; readers take the
    /// same lock, as the time sync test does.
    /// </summary>
    public readonly List<string> DeviceLog = new();

    public AppFixture()
    {
        // The device is started before the app, with its log lines going into DeviceLog.
        RunDevice(new DeviceOptions { Name = "Bench", Serial = 2001001, IntervalMs = 500 }, line => { lock (DeviceLog) DeviceLog.Add(line); });
        Start(new AppStart.Options { HubPort = 1894 });
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

[Collection("app")]
public class SessionJobsTests(AppFixture app)
{
    /// <summary>The local Wi-Fi switch from the page's connection panel, then the stand-in picked from the device list.</summary>
    static void ConnectToDevice()
    {
        // The Wi-Fi switch is ChangeConnectionCommand with TransportModes.Wifi on the view model
        // of the page on screen.
        Run(() => Vm<ViewModelBase>().ChangeConnectionCommand.Execute(TransportModes.Wifi));
        WaitForPage<WifiDeviceSelectionPage>();
        // The device is found by the name Bench given in the fixture; Find gives a positive result
        // once it is listed.
        WaitFor(() => ConsolePlatform.Find("Bench") > 0, "the stand-in in the device list");
        ConsolePlatform.Tap(ConsolePlatform.Find("Bench"));
        WaitForPage<DeviceDashboardPage>();
        // The dashboard alone is not enough: the cache must also hold received payloads and the
        // link must be connected, so later steps see live data.
        WaitFor(() => Context.DataCache.RxMsgTypePayloads.Count > 0 && Context.ConnectionStats.Connected, "messages from the device on a live link");
    }

    /// <summary>
    /// Builds a menu item of the given type with an empty title and hands it to NavigateToItem, as
    /// a menu selection does.
    /// </summary>
    static void Open(MenuSubItemType item)
    {
        var menu = ConsolePlatform.App.Services.GetRequiredService<MenuViewViewModel>();
        Run(() => menu.NavigateToItem(new BrilaRo.Models.MenuItemModel(item, "")));
    }

    static void ToWelcome()
    {
        // The returned task is not awaited; WaitForPage waits for the welcome page instead.
        Run(() => Vm<ViewModelBase>().NavigationService.NavigateAsync("NavigationPage/WelcomePage", null));
        WaitForPage<WelcomePage>();
    }

    [Fact]
    public void Get_started_without_a_saved_page_offers_the_connection_choice_web_leads_to_login_wifi_to_devices()
    {
        // With an empty saved page, Get started offers the connection choice rather than returning
        // somewhere.
        Run(() => Context.SetCurrentPage(""));
        ToWelcome();
        Run(() => Vm<WelcomePageViewModel>().GetStartedCommand.Execute(null));
        WaitForPage<ConnectionSelectionPage>();

        // TransportModes.MQTT is the web choice, which leads to the login page.
        Run(() => Vm<ConnectionSelectionPageViewModel>().SelectConnectionModeCommand.Execute(TransportModes.MQTT));
        WaitForPage<LoginPage>();

        // The connection can still be switched from the login page, and the context then reports
        // Wi-Fi.
        Run(() => Vm<ViewModelBase>().ChangeConnectionCommand.Execute(TransportModes.Wifi));
        WaitForPage<WifiDeviceSelectionPage>();
        Assert.Equal(TransportModes.Wifi, Context.CurrentConnection);
    }

    [Fact]
    public void Get_started_with_a_saved_wifi_page_reconnects_and_returns_there_where_the_cache_counts_up()
    {
        // Connecting and opening the data cache makes it the saved Wi-Fi page that Get started
        // returns to.
        ConnectToDevice();
        Open(MenuSubItemType.DataCache);
        WaitForPage<DataCachePage>();
        ToWelcome();

        Run(() => Vm<WelcomePageViewModel>().GetStartedCommand.Execute(null));
        WaitForPage<DataCachePage>();
        var vm = Vm<DataCacheViewModel>();
        WaitFor(() => vm.RxPayloads.Count > 0, "received message types on the page");
        // The sum of Ticks is read on the UI side as a baseline, and the device keeps sending
        // until it rises.
        var count = ConsolePlatform.Invoke(() => vm.RxPayloads.Sum(x => x.Ticks));
        WaitFor(() => vm.RxPayloads.Sum(x => x.Ticks) > count, "the counters to rise as the stand-in sends");
    }

    [Fact]
    public void Menu_items_open_their_pages_highlighted_need_a_device_and_back_returns()
    {
        ConnectToDevice();
        var menu = ConsolePlatform.App.Services.GetRequiredService<MenuViewViewModel>();
        // Each menu item type with the page it must open; Device leads back to the dashboard.
        var pages = new Dictionary<MenuSubItemType, Type>
        {
            [MenuSubItemType.TimeSync] = typeof(TimeSyncPage), [MenuSubItemType.DeviceSync] = typeof(DeviceSyncPage),
            [MenuSubItemType.DataCache] = typeof(DataCachePage), [MenuSubItemType.Device] = typeof(DeviceDashboardPage),
        };
        foreach (var (type, page) in pages)
        {
            // GroupedMenuItems holds groups of items, so SelectMany flattens them before the item
            // of this type is picked.
            var item = ConsolePlatform.Invoke(() => menu.GroupedMenuItems.SelectMany(g => g).First(i => i.SubItemType == type));
            Run(() => menu.SelectMenuItemCommand.Execute(item));
            // Both the page type and the menu's SelectedMenuItem must match, which covers the
            // highlight as well as the navigation.
            WaitFor(() => ConsolePlatform.CurrentPage.GetType() == page && menu.SelectedMenuItem?.SubItemType == type, $"{type} open and selected");
            Assert.True(item.IsSelected || menu.SelectedMenuItem.IsSelected);
        }

        // The data cache reset item empties the cache and shows the cache page.
        var reset = ConsolePlatform.Invoke(() => menu.GroupedMenuItems.SelectMany(g => g).First(i => i.SubItemType == MenuSubItemType.DataCacheReset));
        Run(() => menu.SelectMenuItemCommand.Execute(reset));
        WaitForPage<DataCachePage>();

        // Tools and user preferences open from their routes and show their placeholder.
        Open(MenuSubItemType.Tools);
        WaitForPage<ToolsPage>();
        Assert.Contains("Feature not yet implemented", ConsolePlatform.Render());
        Open(MenuSubItemType.Settings);
        WaitForPage<UserPreferencesPage>();

        // Back (and the platform's back) goes to the page before.
        Run(() => ConsolePlatform.Back());
        WaitForPage<ToolsPage>();

        // The status icons show the Wi-Fi link; their connection tap asks to log out.
        var icons = ConsolePlatform.App.Services.GetRequiredService<StatusIconsViewModel>();
        // The connected flag and the transport mode must both show the Wi-Fi link before the icon
        // is tapped.
        WaitFor(() => icons.StatusModel.IsConnected.Value && icons.StatusModel.TransportMode.Value == TransportModes.Wifi, "connected Wi-Fi icons");
        Run(() => icons.StatusModel.IsConnected.StatusCommand.Execute(null));
        WaitFor(() => !ConsolePlatform.Alerts.IsEmpty, "the logout question");
        // No is answered, so the test goes on without logging out.
        ConsolePlatform.Answer(false);

        // Without a device only the team list and preferences can be chosen.
        Run(() => { Context.SetCurrentDevice(null); menu.Init(MenuSubItemType.Tools); });
        WaitFor(() => !menu.HasSelectedDevice, "no device");
        // TimeSync needs a device and is refused; UserPreferences stays allowed.
        Assert.False(menu.SelectMenuItemCommand.CanExecute(new BrilaRo.Models.MenuItemModel(MenuSubItemType.TimeSync, "")));
        Assert.True(menu.SelectMenuItemCommand.CanExecute(new BrilaRo.Models.MenuItemModel(MenuSubItemType.UserPreferences, "")));
    }

    [Fact]
    public void Idle_monitor_shows_the_warning_whose_reset_returns_and_whose_countdown_ends_on_welcome()
    {
        ConnectToDevice();
        Open(MenuSubItemType.DataCache);
        WaitForPage<DataCachePage>();
        var sessions = (SessionManager)Context.SessionManager;
        // IdleTime is shortened to 300 ms so the warning appears within the waits below.
        sessions.IdleTime = TimeSpan.FromMilliseconds(300);
        try
        {
            sessions.StartIdleMonitor();
            WaitForPage<IdleWarningPage>();
            var warning = Vm<IdleWarningPageViewModel>();
            WaitFor(() => warning.IdleWarningCountdown == "14 seconds", "the countdown");

            Run(() => warning.ResetCommand.Execute(null));
            WaitForPage<DataCachePage>();
            // Reset restarted the monitor: the warning comes again, and this time runs out.
            WaitForPage<IdleWarningPage>();
            // The third argument lengthens this wait to 20000, since the countdown must run out
            // first.
            WaitFor(() => ConsolePlatform.CurrentPage is WelcomePage, "the welcome page after the countdown", 20000);
        }
        finally
        {
            // The monitor is stopped and 10 minutes restored even when a wait fails, so the tests
            // after this one are not interrupted.
            sessions.StopIdleMonitor();
            sessions.IdleTime = TimeSpan.FromMinutes(10);
        }
    }

    [Fact]
    public void Time_sync_saves_the_settings_syncs_the_clock_and_the_zone_list_returns_here()
    {
        ConnectToDevice();
        Open(MenuSubItemType.TimeSync);
        WaitForPage<TimeSyncPage>();
        var vm = Vm<TimeSyncPageViewModel>();
        // The device's time has arrived once RxTime is non-empty and no longer the
        // DateTime.MinValue date.
        WaitFor(() => vm.TimeSyncModel.RxTime is { Length: > 0 } && !vm.TimeSyncModel.RxTime.StartsWith("01/01/0001"), "the device's time settings");

        var dst = ConsolePlatform.Invoke(() => Context.DataCache.TimeSyncSetup.HasDST);
        // The opposite of the cached HasDST is saved, e.g. false becomes true, so the read-back
        // below must show a change.
        Run(() => { vm.EditCommand.Execute(null); vm.TimeSyncModel.Setup.HasDST = !dst; vm.SaveCommand.Execute(null); });
        WaitFor(() => vm.StatusMessage == AppResources.Lbl_MessageConfigSavedOk && Context.DataCache.TimeSyncSetup.HasDST == !dst, "the saved setting read back");

        Run(() => vm.ExecuteClickSyncCommand.Execute(null));
        // DeviceLog is locked as its writer in the fixture does; the device logs the sync it
        // received.
        WaitFor(() => { lock (app.DeviceLog) return app.DeviceLog.Any(l => l.Contains("time sync to")); }, "the clock sync at the device");

        Run(() => vm.OpenItemsSelectionCommand.Execute(null));
        WaitForPage<ListSelectionPage>();
        // Picking an entry in the zone list returns to the time sync page.
        Run(() => Vm<ListSelectionPageViewModel>().SelectCommand.Execute("0 - none"));
        WaitForPage<TimeSyncPage>();
    }

    [Fact]
    public void Device_sync_start_and_stop_set_the_cell_poller_mode_shown_on_the_page()
    {
        ConnectToDevice();
        Open(MenuSubItemType.DeviceSync);
        WaitForPage<DeviceSyncPage>();
        var vm = Vm<DeviceSyncViewModel>();

        Run(() => vm.StartCommand.Execute(null));
        // The cache's poller mode shows the device took the command; the page text is checked
        // separately.
        WaitFor(() => Context.DataCache.CellGroupStatus.PollerMode == CmuPollerModes.SyncStart, "sync start at the device");
        WaitFor(() => vm.DeviceSyncModel.PollerMode == "Start syncronisation", "the mode on the page");

        Run(() => vm.StopCommand.Execute(null));
        // Stop is checked at the device, which is back to Normal, and in the page's status text.
        WaitFor(() => Context.DataCache.CellGroupStatus.PollerMode == CmuPollerModes.Normal && vm.DeviceSyncModel.StatusText == "Ready to start", "normal polling again");
    }
}
