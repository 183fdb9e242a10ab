using ConsoleHost;
using Microsoft.Maui.Controls;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrilaRo.App.Tests;

/// <summary>
/// The app started once per test process, as ConsoleHost starts it, with its home, data and preferences in a temp folder.
/// </summary>
public sealed class AppFixture : IDisposable
{
    public string Folder { get; } = Directory.CreateTempSubdirectory("brilaro-app-tests-").FullName;

    /// <summary>The page on top once the app's window was created.</summary>
    public Page StartPage { get; }

    public AppFixture()
    {
        Environment.SetEnvironmentVariable("HOME", Folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, ".local", "share"));
        AppStart.Start(new AppStart.Options { DataFolder = Path.Combine(Folder, "data") });
        StartPage = ConsolePlatform.CurrentPage;
    }

    /// <summary>Polls until the condition holds (the UI thread works asynchronously); false after the timeout.</summary>
    public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                return false;
            System.Threading.Thread.Sleep(20);
        }
        return true;
    }

    public void Dispose()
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
