/*
 * Mixes three kinds of members. Hub requests return plain Tasks, and their replies come back
 * through events. Topic subscriptions are synchronous except the hub unsubscribe. Device,
 * device-list and cell-node reads return their results directly.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// Team devices from the hub, the selected device's data over UDP or MQTT, and its stored
    /// copy.
    /// </summary>
    public interface IDeviceManager : IManager
    {
        /// <summary>
        /// Read-only to callers; as a byte it ranges from 0 to 255.
        /// </summary>
        byte PollTxToken { get; }

        event EventHandler<TeamDeviceListResponseEntity> DeviceListMessageReceived;
        event EventHandler<TeamDeviceAddResponseEntity> DeviceAddMessageReceived;
        event EventHandler<TeamDeviceRemoveResponseEntity> DeviceRemoveMessageReceived;
        event EventHandler<DeviceEntity> DeviceDataUpdated;
        event EventHandler<LiveDisplayStatusSchema> LiveDisplayStatusReceived;
        /// <summary>
        /// A plain EventHandler carries no payload, so a handler must fetch what it needs through
        /// the other members.
        /// </summary>
        event EventHandler CellNodesInfoReceived;

        Task GetDevicesFromHubAsync(TeamDeviceListRequestEntity entity);
        Task AddDevicesToTeamAsync(TeamDeviceAddRequestEntity entity);
        Task RemoveDevicesToTeamAsync(TeamDeviceRemoveRequestEntity entity);
        Task BatPickAsync(TeamBatPickRequestEntity entity);
        Task BatPingAsync(TeamBatPingRequestEntity entity);
        Task UnsubscribeHubTopicsAsync();
        /// <summary>
        /// Synchronous, unlike UnsubscribeHubTopicsAsync.
        /// </summary>
        void SubscribeDeviceTopics();
        void UnsubscribeDeviceTopics();
        void SubscribeLicenseTopic();
        Task<DeviceEntity> GetDeviceAsync(int deviceId);
        Task<List<DeviceEntity>> GetDevicesAsync(int teamId);
        Task<List<CellNodeItem>> GetCellNodesAsync(int deviceId);
        Task FetchAsync();
        /// <summary>
        /// Returns a Task despite lacking the Async suffix, so callers should await it.
        /// </summary>
        Task SaveDevice(DeviceEntity device);
    }
}
