/*
 * Reports whether the device is currently on a Wi-Fi connection by asking the current activity's
 * ConnectivityManager, and carries a settable SSID string.
 */
using Android.Content;
using Android.Net;
using BrilaRo.Services;
using Microsoft.Maui.ApplicationModel;

namespace BrilaRo.Platforms.Android.Services;

public interface ISSIDSsid
{
    string SSID { get; set; }
}

public class AndroidIsWifiSupportedChecker : IIsWifiSupportedChecker, ISSIDSsid
{
    public bool IsWifiSupported()
    {
        var connManager = (ConnectivityManager)Platform.CurrentActivity.GetSystemService(Context.ConnectivityService);
        // TransportInfo is a WifiInfo only when the active network is Wi-Fi; a null anywhere in
        // this chain makes the result false.
        var wifiInfo = connManager?.GetNetworkCapabilities(connManager.ActiveNetwork)?.TransportInfo as global::Android.Net.Wifi.WifiInfo;

        // A NetworkId below zero is treated as not connected.
        return wifiInfo != null && wifiInfo.NetworkId >= 0;
    }

    public string SSID { get; set; }
}
