using MQTTnet;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    /// <summary>
    /// Supplies the MQTTnet TLS options used when a hub service connects to a broker securely.
    /// </summary>
    public interface IMqttSetupTlsSource : IMqttHubService
    {
        /// <summary>
        /// Builds MQTT Transport Layer Security.
        /// </summary>
        MqttClientTlsOptions Build();
    }
}
