/*
 * Contract for licensing over MQTT that publishes an enquiry or default, processes a byte payload
 * and starts a firmware update.
 */
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IMqttLicensing
    {
        uint SerialNo { get; }
        string TopicReply { get; set; }
        bool IsConnected { get; }

        Task PublishEnquiry();
        void ProcessPayload(byte[] buffer);
        void PublishDefault();
        void StartFirmwareUpdate();
    }
}
