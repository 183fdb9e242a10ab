namespace BrilaRo.SetupB.Tests;

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }

/// <summary>The app connected over local Wi-Fi to a device stand-in.</summary>
public sealed class AppFixture : AppFixtureBase
{
    public const ushort SystemId = 4322;

    public AppFixture() => StartConnected(OwnDevice(SystemId, "127.0.0.45"));
}
