namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    /// <summary>
    /// Marker for the hub-side MQTT services; the app registers every implementation of an interface
    /// derived from it as a singleton.
    /// </summary>
    public interface IMqttHubService
    {
    }
}
