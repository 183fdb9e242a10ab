namespace Garlelio.Common.Constants;

/// <summary>
/// Help pages opened in the browser from each page's support link.
/// </summary>
public static class SupportLinks
{
    private const string Site = "https://www.vendor.example/support/";

    public const string Introduction = Site + "introduction";
    public const string Login = Site + "login";
    public const string ForgotPassword = Site + "forgot-password";
    public const string TeamList = Site + "team-list";
    public const string DeviceList = Site + "device-list";
    public const string WifiConnection = Site + "wifi-connection";
    public const string DeviceDashboard = Site + "device-dashboard";
}
