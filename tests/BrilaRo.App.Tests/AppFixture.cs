using ConsoleHost;
using Microsoft.Maui.Controls;

namespace BrilaRo.App.Tests;

/// <summary>The app started with no stand-in; its temp folder is removed afterwards.</summary>
public sealed class AppFixture : AppFixtureBase
{
    /// <summary>The page on top once the app's window was created.</summary>
    public Page StartPage { get; }

    public AppFixture()
    {
        Start(new AppStart.Options());
        StartPage = ConsolePlatform.CurrentPage;
    }

    public override void Dispose()
    {
        try { Directory.Delete(Folder, true); }
        catch (IOException) { }
    }
}

[CollectionDefinition(Name)]
public sealed class AppCollection : ICollectionFixture<AppFixture>
{
    public const string Name = "App";
}
