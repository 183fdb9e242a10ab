/*
 * Holds the enquiry topic, which can be read and set.
 */
namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IMqttRxVerifyCloudKey
    {
        string TopicEnquiry { get; set; }
    }
}
