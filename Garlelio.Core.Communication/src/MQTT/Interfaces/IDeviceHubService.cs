/*
 * Contract for a hub team-device service with async calls to list, add and remove team devices,
 * pick and ping devices, and unsubscribe topics, each taking a session id, with responses raised
 * through HubMessageReceived.
 */
using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Tx;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.EventArgs;
using System;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IDeviceHubService : IMqttHubService
    {
        event EventHandler<HubResponseEventArgs> HubMessageReceived;
        Task GetDevicesAsync(string sessionId, TeamDeviceListRequest param);
        Task AddDevicesToTeamAsync(string sessionId, TeamDeviceAddRequest param);
        Task RemoveDevicesToTeamAsync(string sessionId, TeamDeviceRemoveRequest param);
        Task BatPickAsync(string sessionId, TeamBatPick param);
        Task BatPingAsync(string sessionId, TeamBatPingRequest param);
        Task UnsubscribeHubTopicsAsync(string sessionId);
    }
}
