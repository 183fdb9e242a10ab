/*
 * Contract that fetches the public IP address asynchronously and keeps it available as a property.
 */
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IIPAddressService : IMqttHubService
    {
        string PublicIPAddress { get; }
        Task<string> GetIPAddressAsync();
    }
}
