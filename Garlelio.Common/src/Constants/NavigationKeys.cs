namespace Garlelio.Common.Constants;

/// <summary>
/// Navigation parameter keys (other pages use the same literals).
/// </summary>
public static class NavigationKeys
{
    public const string CachedDashboard = "CachedDashboard";
    public const string LoadedDevices = "LoadedDevices";
}
