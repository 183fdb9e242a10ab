using System.Net;
using System.Threading;
using BrilaRo.Services.Interfaces;
using BrilaRo.ViewModels.Dialogs;
using ConsoleHost;
using DeviceStandIn;
using Device = DeviceStandIn.Device;
using Garlelio.Common.Enums;
using Microsoft.Extensions.DependencyInjection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrilaRo.SetupA.Tests;

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

/// <summary>
/// One app per test process, started as ConsoleHost starts it, connected over local Wi-Fi to a device stand-in
/// in this process (on its own loopback address, so other stand-ins on the machine do not answer for it).
/// </summary>
public sealed class AppFixture : IDisposable
{
    public const ushort SystemId = 4321;
    public const int Pin = 2468;
    static readonly IPAddress Address = IPAddress.Parse("127.0.0.44");

    CancellationTokenSource _cts;
    Task _run;
    public Device Device { get; private set; }

    public AppFixture()
    {
        var folder = Directory.CreateTempSubdirectory("setupA-tests").FullName;
        Environment.SetEnvironmentVariable("HOME", folder);
        StartDevice(null);
        AppStart.Start(new AppStart.Options { DataFolder = folder, DeviceAddress = Address.ToString() });
        Tap("Get started");
        Tap("Wifi");
        Until(() => ConsolePlatform.Find("Device " + SystemId) > 0, 30, "the device is listed");
        Tap("Device " + SystemId);
        Until(() => ConsolePlatform.CurrentPage?.GetType().Name == "DeviceDashboardPage", 15, "the dashboard opens");
    }

    /// <summary>(Re)starts the stand-in; with a PIN it asks the app for the technician PIN.</summary>
    public void StartDevice(int? pin)
    {
        StopDevice();
        Device = new Device(new DeviceOptions
        {
            SystemId = SystemId, Name = "Device " + SystemId, Serial = 2004321, Pin = pin, Bind = Address, IntervalMs = 1000,
        });
        _cts = new CancellationTokenSource();
        _run = Device.RunAsync(_cts.Token);
    }

    public void StopDevice()
    {
        if (_cts == null) return;
        _cts.Cancel();
        try { _run.Wait(5000); } catch (AggregateException) { }
        _cts = null;
    }

    public void Dispose() => StopDevice();

    // ------------------------------------------------------------ driving the app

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

    /// <summary>Opens a page from the side menu and returns its view model once it shows the device's setup.</summary>
    public T Open<T>(MenuSubItemType item, Func<T, bool> loaded) where T : class
    {
        var menu = ConsolePlatform.App.Services.GetRequiredService<IMenuNavigationService>();
        ConsolePlatform.Invoke(() => { _ = menu.SelectMenuItem(item); });
        Until(() => ConsolePlatform.CurrentPage?.BindingContext is T, 15, $"{typeof(T).Name} opens");
        var vm = (T)ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage.BindingContext);
        Until(() => loaded(vm), 15, $"{typeof(T).Name} shows the device's setup");
        return vm;
    }

    /// <summary>The open dialog's view model (a dialog is shown as a modal page holding the dialog's view).</summary>
    public static T Dialog<T>() where T : class
    {
        Until(() => (ConsolePlatform.CurrentPage as ContentPage)?.Content?.BindingContext is T, 10, $"the {typeof(T).Name} dialog opens");
        return (T)ConsolePlatform.Invoke(() => ((ContentPage)ConsolePlatform.CurrentPage).Content.BindingContext);
    }

    static NumpadType Key(char c) => c switch { '.' => NumpadType.Decimal, '-' => NumpadType.Negative, _ => (NumpadType)(c - '0') };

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
        Assert.Contains(option, ConsolePlatform.Invoke(() => vm.PickerSelection));
        ConsolePlatform.Invoke(() => vm.SelectCommand.Execute(option));
        ConsolePlatform.WaitIdle();
    }

    /// <summary>Enters a PIN in the open PIN dialog.</summary>
    public static void EnterPin(int pin)
    {
        var vm = Dialog<PinCodeDialogViewModel>();
        ConsolePlatform.Invoke(() =>
        {
            foreach (var c in pin.ToString()) vm.NumpadCommand.Execute(Key(c));
            vm.NumpadCommand.Execute(NumpadType.Done);
        });
    }
}
