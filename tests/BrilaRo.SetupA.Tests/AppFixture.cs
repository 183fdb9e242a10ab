using BrilaRo.ViewModels.Dialogs;
using ConsoleHost;
using Garlelio.Common.Enums;

namespace BrilaRo.SetupA.Tests;

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

/// <summary>The app connected over local Wi-Fi to a device stand-in that can be restarted to ask for the technician PIN.</summary>
public sealed class AppFixture : AppFixtureBase
{
    public const ushort SystemId = 4321;
    public const int Pin = 2468;
    const string Address = "127.0.0.44";

    public AppFixture() => StartConnected(OwnDevice(SystemId, Address));

    /// <summary>(Re)starts the stand-in; with a PIN it asks the app for the technician PIN.</summary>
    public void StartDevice(int? pin) => RunDevice(OwnDevice(SystemId, Address, pin));

    public new T Open<T>(MenuSubItemType item, Func<T, bool> loaded) where T : class => AppFixtureBase.Open(item, loaded);

    /// <summary>Picks an option in the open picker dialog, which offers it.</summary>
    public static new void Pick(string option)
    {
        var vm = Dialog<PickerDialogViewModel>();
        Assert.Contains(option, ConsolePlatform.Invoke(() => vm.PickerSelection));
        AppFixtureBase.Pick(option);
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
