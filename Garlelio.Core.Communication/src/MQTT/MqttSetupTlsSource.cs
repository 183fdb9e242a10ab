using Garlelio.Core.Communication.MQTT.Interfaces;
using MQTTnet;

namespace Garlelio.Core.Communication.MQTT
{
    /// <summary>
    /// TLS with the platform's certificate validation.
    /// </summary>
    public class MqttSetupTlsSource : IMqttSetupTlsSource
    {
        public MqttClientTlsOptions Build()
        {
            return new MqttClientTlsOptionsBuilder().UseTls().Build();
        }
    }
}
