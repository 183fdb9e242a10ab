using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace BrilaRo.SetupC.Tests;

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

/// <summary>The app connected over local Wi-Fi to a device stand-in.</summary>
public sealed class AppFixture : AppFixtureBase
{
    public const ushort SystemId = 4323;

    public AppFixture() => StartConnected(OwnDevice(SystemId, "127.0.0.46"));

    /// <summary>
    /// Opens a page from the side menu and returns its view model once it shows the device's setup
    /// (asked for the setup records first, as the link's poller does).
    /// </summary>
    public static new T Open<T>(MenuSubItemType item, Func<T, bool> loaded) where T : class
    {
        Context.CmdTx.RequestInfo(CmdRequestTypes.Poller_SetupAll);
        return AppFixtureBase.Open(item, loaded);
    }
}
