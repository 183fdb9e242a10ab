namespace BrilaRo.Platforms;

/// <summary>
/// Called once from MauiProgram before the app is built, to set up the certificate trust the
/// app's TLS connections (MQTT hub) use. The platform's own trust store serves: nothing is
/// added or relaxed here.
/// </summary>
public static class TrustProvider
{
    public static void Register()
    {
    }
}
