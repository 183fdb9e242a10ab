/*
 * Overwrites all five fields of one IWifiNearbyApSchema with those of another, reading the source
 * only.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Extension
{
  public static class WifiNearbyApExtension
  {
    public static void Copy(this IWifiNearbyApSchema target, IWifiNearbyApSchema source)
    {
      target.ID = source.ID;
      target.Rssi = source.Rssi;
      target.SecType = source.SecType;
      target.Ssid = source.Ssid;
      target.CollectRxTime = source.CollectRxTime;
    }
  }
}
