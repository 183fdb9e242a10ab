using System.Net;
using System.Threading;
using BrilaRo.Services.Interfaces;
using BrilaRo.ViewModels.Dialogs;
using ConsoleHost;
using DeviceStandIn;
using Device = DeviceStandIn.Device;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Managers.Interfaces;
using Microsoft.Extensions.DependencyInjection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrilaRo.SetupC.Tests;

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

/// <summary>
/// One app per test process, started as ConsoleHost starts it and connected over local Wi-Fi to a device stand-in
/// in this process (on its own loopback address, so other stand-ins on the machine do not answer for it).
/// </summary>
public sealed class AppFixture : IDisposable
{
    public const ushort SystemId = 4323;
    static readonly IPAddress Address = IPAddress.Parse("127.0.0.46");

    readonly CancellationTokenSource _cts = new();
    readonly Task _run;
    public Device Device { get; }

    public AppFixture()
    {
        var folder = Directory.CreateTempSubdirectory("setupC-tests").FullName;
        Environment.SetEnvironmentVariable("HOME", folder);
        Device = new Device(new DeviceOptions
        {
            SystemId = SystemId, Name = "Device " + SystemId, Serial = 2004323, Bind = Address, IntervalMs = 1000,
        });
        _run = Device.RunAsync(_cts.Token);
        AppStart.Start(new AppStart.Options { DataFolder = folder, DeviceAddress = Address.ToString() });
        Tap("Get started");
        Tap("Wifi");
        Until(() => ConsolePlatform.Find("Device " + SystemId) > 0, 30, "the device is listed");
        Tap("Device " + SystemId);
        Until(() => ConsolePlatform.CurrentPage?.GetType().Name == "DeviceDashboardPage", 15, "the dashboard opens");
    }

    public void Dispose()
    {
        _cts.Cancel();
        try { _run.Wait(5000); } catch (AggregateException) { }
    }

    public static void Tap(string text)
    {
        var n = ConsolePlatform.Find(text);
        Assert.True(n > 0, $"\"{text}\" is not on the page:\n{ConsolePlatform.Render()}");
        Assert.Null(ConsolePlatform.Tap(n));
        ConsolePlatform.WaitIdle();
    }

    public static void Until(Func<bool> condition, int seconds, string what)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!ConsolePlatform.Invoke(condition))
        {
            Assert.True(DateTime.UtcNow < end, $"timed out waiting until {what}:\n{ConsolePlatform.Render()}");
            Thread.Sleep(100);
        }
    }

    /// <summary>
    /// Opens a page from the side menu and returns its view model once it shows the device's setup
    /// (asked for the setup records first, as the link's poller does).
    /// </summary>
    public static T Open<T>(MenuSubItemType item, Func<T, bool> loaded) where T : class
    {
        var services = ConsolePlatform.App.Services;
        services.GetRequiredService<IAppContextManager>().CmdTx.RequestInfo(CmdRequestTypes.Poller_SetupAll);
        var menu = services.GetRequiredService<IMenuNavigationService>();
        ConsolePlatform.Invoke(() => { _ = menu.SelectMenuItem(item); });
        Until(() => ConsolePlatform.CurrentPage?.BindingContext is T, 15, $"{typeof(T).Name} opens");
        var vm = (T)ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage.BindingContext);
        Until(() => loaded(vm), 15, $"{typeof(T).Name} shows the device's setup");
        return vm;
    }

    /// <summary>The open dialog's view model (a dialog shows as a modal page holding the dialog's view).</summary>
    static T Dialog<T>() where T : class
    {
        Until(() => (ConsolePlatform.CurrentPage as ContentPage)?.Content?.BindingContext is T, 10, $"the {typeof(T).Name} dialog opens");
        return (T)ConsolePlatform.Invoke(() => ((ContentPage)ConsolePlatform.CurrentPage).Content.BindingContext);
    }

    static NumpadType Key(char c) => c switch { '.' => NumpadType.Decimal, _ => (NumpadType)(c - '0') };

    /// <summary>Types a number into the open numpad dialog and accepts it.</summary>
    public static void Numpad(string value)
    {
        var vm = Dialog<NumpadDialogViewModel>();
        ConsolePlatform.Invoke(() =>
        {
            vm.NumpadCommand.Execute(NumpadType.Clear);
            foreach (var c in value) vm.NumpadCommand.Execute(Key(c));
            vm.NumpadCommand.Execute(NumpadType.Enter);
        });
        ConsolePlatform.WaitIdle();
    }

    /// <summary>Picks an option in the open picker dialog.</summary>
    public static void Pick(string option)
    {
        var vm = Dialog<PickerDialogViewModel>();
        ConsolePlatform.Invoke(() => vm.SelectCommand.Execute(option));
        ConsolePlatform.WaitIdle();
    }
}
