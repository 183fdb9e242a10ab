using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// The user's teams: asked of the hub, kept per user in the local store.
    /// </summary>
    public interface ITeamManager : IManager
    {
        /// <summary>
        /// Raised with each team list the hub sends, once it is stored.
        /// </summary>
        event EventHandler<TeamListResponseEntity> TeamListMessageReceived;

        /// <summary>
        /// Sends the request; the reply comes through TeamListMessageReceived.
        /// </summary>
        Task GetTeamsAsync(TeamListRequestEntity entity);

        Task<List<TeamEntity>> GetCachedTeamsAsync(string userId);

        Task<TeamEntity> GetCachedTeamAsync(string userId, int teamId);

        Task UnsubscribeHubTopicsAsync();
    }
}
