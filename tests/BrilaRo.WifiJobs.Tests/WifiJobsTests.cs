// The local Wi-Fi jobs through the pages and view models as the app joins them, with the device stand-in in-process.
using BrilaRo.Base;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Devices;
using BrilaRo.Views;
using ConsoleHost;
using DeviceStandIn;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Managers.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace BrilaRo.WifiJobs.Tests;

/// <summary>The app and one device stand-in with 8 cells.</summary>
public sealed class AppFixture : AppFixtureBase
{
    /// <summary>
    /// The device is given the name and serial number that the list and dashboard tests look for,
    /// and 8 cells, which the cell page test counts.
    /// </summary>
    public AppFixture()
    {
        RunDevice(new DeviceOptions { Name = "Bench A", Serial = 123456, Cells = 8, IntervalMs = 500 });
        Start(new AppStart.Options { HubPort = 1891 });
    }
}

/// <summary>
/// Every class in the "app" collection shares one AppFixture. The app and device therefore start
/// only once, and each test begins on whatever page the previous test left. For that reason the
/// navigation helpers below check the current page before moving.
/// </summary>
[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

[Collection("app")]
public class WifiJobsTests(AppFixture app)
{
    /// <summary>A new user: Get started, local Wi-Fi; later on, the connection panel's Wi-Fi switch.</summary>
    static void ToDeviceList()
    {
        // Three starting points are handled. The welcome page goes through Get started and the
        // Wifi choice. Any page other than the device list switches transport through the
        // connection command with TransportModes.Wifi. The device list itself needs no step.
        if (ConsolePlatform.CurrentPage is WelcomePage)
        {
            ConsolePlatform.Tap(ConsolePlatform.Find("Get started"));
            WaitForPage<ConnectionSelectionPage>();
            ConsolePlatform.Tap(ConsolePlatform.Find("Wifi"));
        }
        else if (ConsolePlatform.CurrentPage is not WifiDeviceSelectionPage)
        {
            Run(() => Vm<ViewModelBase>().ChangeConnectionCommand.Execute(TransportModes.Wifi));
        }
        WaitForPage<WifiDeviceSelectionPage>();
        // The page can appear before the device is listed, so the wait continues until Find
        // returns a positive value for the device's name.
        WaitFor(() => ConsolePlatform.Find("Bench A") > 0, "the stand-in in the device list");
    }

    static DeviceDashboardPageViewModel ToDashboard()
    {
        // If the dashboard is already showing, navigation is skipped, so a test can call this
        // after another test has left the dashboard open.
        if (ConsolePlatform.CurrentPage is not DeviceDashboardPage)
        {
            ToDeviceList();
            ConsolePlatform.Tap(ConsolePlatform.Find("Bench A"));
            WaitForPage<DeviceDashboardPage>();
        }
        var vm = Vm<DeviceDashboardPageViewModel>();
        // Being on the page is not enough. The view model must also report a connection and a
        // positive average cell voltage, which the tests take as a sign that the first figures
        // have arrived.
        WaitFor(() => vm.DeviceConnected && vm.DeviceDisplay.AvgCellVolt.Value > 0, "the device's figures on the dashboard");
        return vm;
    }

    [Fact]
    public void The_device_list_shows_the_stand_in_by_name_serial_and_address()
    {
        ToDeviceList();
        // Single fails when no listed device has this system ID, or when more than one does.
        var item = Vm<WifiDeviceSelectionPageViewModel>().Devices.Single(d => d.SystemId == 1001);
        Assert.Equal(("Bench A", 123456, "127.0.0.1"), (item.Name, item.SerialNumber, item.IPAddress));
    }

    [Fact]
    public void Picking_the_device_opens_the_dashboard_whose_figures_follow_the_stand_in()
    {
        var vm = ToDashboard();
        Assert.Equal(1001, Context.CurrentDevice.DeviceId);
        Assert.Equal(TransportModes.Wifi, Context.CurrentConnection);
        // Render returns the page as text, so the checks below test what a user reads, including
        // number formats: two decimals for volts and a whole, possibly negative, number for
        // temperature.
        var page = ConsolePlatform.Render();
        Assert.Contains("Bench A", page);
        Assert.Contains("Serial number: 123456", page);
        // Figures are followed by their units' symbols.
        Assert.Matches(@"State of charge: [\d.]+ %\s", page);
        Assert.Matches(@"Avg volt: \d\.\d\d V\s", page);
        Assert.Matches(@"Avg temp: -?\d+ °C\s", page);
        Assert.InRange(vm.DeviceDisplay.AvgCellVolt.Value, 3.2m, 3.45m);
        Assert.InRange(vm.DeviceDisplay.AvgCellTemp.Value, (sbyte)15, (sbyte)35);
        // The power text is captured once and then polled until it differs, which shows the
        // dashboard keeps updating rather than showing a single snapshot.
        var power = ConsolePlatform.Invoke(() => vm.DeviceDisplay.ShuntPowerVaText);
        WaitFor(() => vm.DeviceDisplay.ShuntPowerVaText != power, "the live power figure to change");
    }

    [Theory]
    [InlineData("Cell voltages")]
    [InlineData("Cell temperatures")]
    [InlineData("Bypass chart")]
    public void Each_cell_page_lists_the_stand_ins_cells_and_goes_back_to_the_dashboard(string button)
    {
        ToDashboard();
        ConsolePlatform.Tap(ConsolePlatform.Find(button));
        // Each button opens a different page type, so any of the three pages is accepted. The
        // button's text also serves as the wait description.
        WaitFor(() => ConsolePlatform.CurrentPage is DeviceCellVoltagesPage or DeviceCellTemperaturesPage or DeviceCellBypassChartPage, button);
        // The three page view models share no declared type here, so Items is reached by name
        // through dynamic. The collection is captured once, and the wait enumerates it again on
        // each check until all 8 cells are in it.
        var items = ConsolePlatform.Invoke(() => (System.Collections.IEnumerable)((dynamic)ConsolePlatform.CurrentPage.BindingContext).Items);
        WaitFor(() => items.Cast<BrilaRo.Models.CellNodeItemModel>().Count() == 8, "the 8 cells");
        // Node IDs are sorted before comparing, so the cells may be listed in any order but must
        // be exactly 1 to 8.
        Assert.Equal(Enumerable.Range(1, 8), items.Cast<BrilaRo.Models.CellNodeItemModel>().Select(x => x.NodeID).Order());
        // The eighth cell appears in the rendered list with a two-digit, zero-padded number.
        Assert.Contains("item: 08 |", ConsolePlatform.Render());

        ConsolePlatform.Tap(1); // the header's back arrow
        // Returning to the dashboard leaves the shared app where ToDashboard can reuse it in the
        // next test.
        WaitForPage<DeviceDashboardPage>();
    }

    [Fact]
    public void Switching_device_goes_back_to_the_device_list()
    {
        ToDashboard();
        ConsolePlatform.Tap(ConsolePlatform.Find("Device list"));
        WaitForPage<WifiDeviceSelectionPage>();
        // Leaving through Device list clears the current device in the context.
        Assert.Null(Context.CurrentDevice);
        WaitFor(() => ConsolePlatform.Find("Bench A") > 0, "the stand-in listed again");
    }
}
