namespace BrilaRo.Services.Interfaces;

/// <summary>
/// Tells whether the phone is on a Wi-Fi network (implemented on Android by AndroidIsWifiSupportedChecker).
/// </summary>
public interface IIsWifiSupportedChecker
{
    bool IsWifiSupported();
}
