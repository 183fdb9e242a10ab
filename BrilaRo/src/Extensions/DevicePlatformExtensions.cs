using System;
using Microsoft.Maui.Devices;

namespace BrilaRo.Extensions;

public static class DevicePlatformExtensions
{
    /// <summary>
    /// A short app tag from the platform name, sent to the hub as App/AppID: "Android" gives "And".
    /// </summary>
    public static string Shorten(this DevicePlatform platform, int startIndex = 0, int length = 3)
    {
        var name = platform.ToString() ?? string.Empty;
        if (startIndex >= name.Length)
            return string.Empty;

        return name.Substring(startIndex, Math.Min(length, name.Length - startIndex));
    }
}
