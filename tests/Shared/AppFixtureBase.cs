// The start path and the helpers of the app test projects, in each of them as <Compile Include="..\Shared\AppFixtureBase.cs" />;
// each project's AppFixture derives from AppFixtureBase and adds what it alone needs.
global using BrilaRo.Tests;
global using static BrilaRo.Tests.AppFixtureBase;
using System.Net;
using System.Threading;
using BrilaRo.Services.Interfaces;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Dialogs;
using ConsoleHost;
using DeviceStandIn;
using Device = DeviceStandIn.Device;
using Garlelio.Common.Enums;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrilaRo.Tests;

/// <summary>
/// One app per test process (its state is static), started as ConsoleHost starts it with its home, data and preferences
/// in a temp folder, and the device stand-in in this process where the project runs one.
/// </summary>
public abstract class AppFixtureBase : IDisposable
{
    CancellationTokenSource _cts;
    Task _run;

    public string Folder { get; } = Directory.CreateTempSubdirectory("brilaro-tests-").FullName;
    public Device Device { get; private set; }

    /// <summary>Starts the app as ConsoleHost starts it, with its files in <see cref="Folder"/>.</summary>
    protected void Start(AppStart.Options options)
    {
        Environment.SetEnvironmentVariable("HOME", Folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, ".local", "share"));
        AppStart.Start(options with { DataFolder = Folder });
    }

    /// <summary>(Re)starts the device stand-in.</summary>
    protected void RunDevice(DeviceOptions options, Action<string> log = null)
    {
        StopDevice();
        Device = new Device(options, log);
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

    /// <summary>A device stand-in on its own loopback address, so other stand-ins on the machine do not answer for it.</summary>
    protected static DeviceOptions OwnDevice(ushort systemId, string address, int? pin = null) => new()
    {
        SystemId = systemId, Name = "Device " + systemId, Serial = 2000000u + systemId, Pin = pin, Bind = IPAddress.Parse(address), IntervalMs = 1000,
    };

    /// <summary>Runs the stand-in, starts the app pointed at it and connects over local Wi-Fi as a user does, up to its dashboard.</summary>
    protected void StartConnected(DeviceOptions device)
    {
        RunDevice(device);
        Start(new AppStart.Options { DeviceAddress = device.Bind.ToString() });
        Tap("Get started");
        Tap("Wifi");
        Until(() => ConsolePlatform.Find(device.Name) > 0, 30, "the device is listed");
        Tap(device.Name);
        Until(() => ConsolePlatform.CurrentPage?.GetType().Name == "DeviceDashboardPage", 15, "the dashboard opens");
    }

    public virtual void Dispose() => StopDevice();

    // ------------------------------------------------------------ driving the app

    public static T Service<T>() => ConsolePlatform.App.Services.GetRequiredService<T>();

    public static IAppContextManager Context => Service<IAppContextManager>();

    public static void Run(Action action) => ConsolePlatform.Invoke(action);

    /// <summary>The view model of the page on screen, if it is a <typeparamref name="T"/>.</summary>
    public static T Vm<T>() where T : class => ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage?.BindingContext as T);

    /// <summary>Polls until the condition holds (the UI thread works asynchronously); false after the timeout.</summary>
    public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                return false;
            Thread.Sleep(50);
        }
        return true;
    }

    /// <summary>Polls the condition on the UI thread; fails the test, showing the page, if it does not hold in time.</summary>
    public static void WaitFor(Func<bool> condition, string what, int ms = 15000)
    {
        if (!WaitFor(() => ConsolePlatform.Invoke(condition), ms))
            Assert.Fail($"timed out waiting {ms} ms until {what}:\n{ConsolePlatform.Render()}");
    }

    public static void Until(Func<bool> condition, int seconds, string what) => WaitFor(condition, what, seconds * 1000);

    public static void WaitForPage<TPage>() where TPage : Page => WaitFor(() => ConsolePlatform.CurrentPage is TPage, typeof(TPage).Name);

    public static void Tap(string text)
    {
        var n = ConsolePlatform.Find(text);
        Assert.True(n > 0, $"\"{text}\" is not on the page:\n{ConsolePlatform.Render()}");
        Assert.Null(ConsolePlatform.Tap(n));
        ConsolePlatform.WaitIdle();
    }

    /// <summary>Opens a page from the side menu and returns its view model once it shows the device's setup.</summary>
    public static T Open<T>(MenuSubItemType item, Func<T, bool> loaded) where T : class
    {
        var menu = Service<IMenuNavigationService>();
        ConsolePlatform.Invoke(() => { _ = menu.SelectMenuItem(item); });
        Until(() => ConsolePlatform.CurrentPage?.BindingContext is T, 15, $"{typeof(T).Name} opens");
        var vm = (T)ConsolePlatform.Invoke(() => ConsolePlatform.CurrentPage.BindingContext);
        Until(() => loaded(vm), 15, $"{typeof(T).Name} shows the device's setup");
        return vm;
    }

    /// <summary>Saves the setup page and waits until it shows the expected message (saved, if none is given).</summary>
    public static void SaveAndWait(ConfigViewModelBase vm, string expected = null)
    {
        expected ??= AppResources.Lbl_MessageConfigSavedOk;
        Run(() => vm.SaveCommand.Execute(null));
        Until(() => vm.StatusMessage == expected, 30, $"the page shows \"{expected}\"");
    }

    /// <summary>The open dialog's view model (a dialog is shown as a modal page holding the dialog's view).</summary>
    public static T Dialog<T>() where T : class
    {
        Until(() => (ConsolePlatform.CurrentPage as ContentPage)?.Content?.BindingContext is T, 10, $"the {typeof(T).Name} dialog opens");
        return (T)ConsolePlatform.Invoke(() => ((ContentPage)ConsolePlatform.CurrentPage).Content.BindingContext);
    }

    protected static NumpadType Key(char c) => c switch { '.' => NumpadType.Decimal, '-' => NumpadType.Negative, _ => (NumpadType)(c - '0') };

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
