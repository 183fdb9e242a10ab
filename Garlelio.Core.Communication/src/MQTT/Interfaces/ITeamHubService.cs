using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.EventArgs;
using System;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    /// <summary>
    /// Sends team management requests to devices through the broker session named by sessionId.
    /// Each Task covers only publishing the request. The device's reply comes back separately,
    /// later, through HubMessageReceived, so completing the Task does not mean a reply has arrived.
    /// A handler should therefore be attached before calling GetTeamsAsync or the other request
    /// methods, or early responses can be missed. UnsubscribeHubTopicsAsync stops the hub topic
    /// subscription for that session. After it, responses to requests that are still outstanding
    /// may no longer raise the event.
    /// </summary>
    public interface ITeamHubService : IMqttHubService
    {
        /// <summary>
        /// Gets a list of team schema from device.
        /// </summary>
        /// <param name="sessionId">The ID that represents the session, an SHA-256 digest, of each cloud broker.</param>
        /// <param name="param">The command to retrieve MQTT properties information of devices in the team.</param>
        Task GetTeamsAsync(string sessionId, TeamListRequest param);

        /// <summary>
        /// Add team schema to device.
        /// </summary>
        /// <param name="sessionId">The ID that represents the session, an SHA-256 digest, of each cloud broker.</param>
        /// <param name="param">The command schema to add team issuing command.</param>
        Task AddTeamAsync(string sessionId, TeamAddRequest param);

        /// <summary>
        /// Edit team schema to device.
        /// </summary>
        /// <param name="sessionId">The ID that represents the session, an SHA-256 digest, of each cloud broker.</param>
        /// <param name="param">The command schema to update team issuing command.</param>
        Task EditTeamAsync(string sessionId, TeamEditRequest param);

        /// <summary>
        /// Remove the specified team from device.
        /// </summary>
        /// <param name="sessionId">The ID that represents the session, an SHA-256 digest, of each cloud broker.</param>
        /// <param name="param">The command schema to remove team issuing command.</param>
        Task RemoveTeamAsync(string sessionId, TeamRemoveRequest param);

        /// <summary>
        /// Stop subscribing to the hub topics (M)QTT broker.
        /// </summary>
        /// <param name="sessionId">The ID that represents the session, an SHA-256 digest, of each cloud broker.</param>
        Task UnsubscribeHubTopicsAsync(string sessionId);

        /// <summary>
        /// Occurs when the device responds, details on the schema issued.
        /// </summary>
        event EventHandler<HubResponseEventArgs> HubMessageReceived;
    }
}
