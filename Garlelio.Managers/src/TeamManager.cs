using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Constants;
using Garlelio.Core.ToolkitBase.EventArgs;
using Garlelio.DataObjects;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Managers.Interfaces;
using Garlelio.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garlelio.Managers
{
    /// <summary>
    /// Asks the hub for the user's teams and keeps the reply per user, so the team list can be
    /// shown from the store before the hub answers.
    /// </summary>
    public class TeamManager : ManagerBase, ITeamManager
    {
        private readonly ITeamHubService _teamHubService;
        private readonly ITeamRepository _teamRepository;
        /// <summary>
        /// One store update at a time, so two replies cannot interleave clear and save, and a team
        /// read waits for the update, so it never finds the store cleared.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _semaphore = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// The reply carries no user, so it is stored for the user the last request was for.
        /// </summary>
        private string _requestedUserId;

        public TeamManager(IManagerToolkit managerToolkit, ITeamHubService teamHubService, ITeamRepository teamRepository)
            : base(managerToolkit)
        {
            _teamHubService = teamHubService;
            _teamRepository = teamRepository;

            _teamHubService.HubMessageReceived += OnHubMessageReceivedHandler;
        }

        public event EventHandler<TeamListResponseEntity> TeamListMessageReceived;

        private void OnHubMessageReceivedHandler(object sender, HubResponseEventArgs e)
        {
            if (e.Topic.EndsWith(CmdTopics.HubTeamListPath))
            {
                var entity = ManagerToolkit.Map<TeamListResponseEntity>(e.Payload);

                var userId = _requestedUserId;
                Task.Run(async () =>
                {
                    if (entity.IsSuccess && userId != null)
                    {
                        await SaveTeamsAsync(userId, entity.Teams ?? new List<TeamEntity>());
                    }
                    // Stored first, so a team the list shows is one the device list can read back.
                    TeamListMessageReceived?.Invoke(null, entity);
                });
            }
        }

        private async Task SaveTeamsAsync(string userId, List<TeamEntity> teams)
        {
            await _semaphore.WaitAsync();
            try
            {
                await _teamRepository.ClearAsync(userId);
                await _teamRepository.SaveTeamsAsync(userId, ManagerToolkit.Map<List<TeamDto>>(teams));
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task GetTeamsAsync(TeamListRequestEntity entity)
        {
            _requestedUserId = entity.UserId;
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.TeamListRequest>(entity);
            await _teamHubService.GetTeamsAsync(ManagerToolkit.SessionId, request);
        }

        public async Task<List<TeamEntity>> GetCachedTeamsAsync(string userId)
        {
            var teams = await _teamRepository.GetTeamsAsync(userId);
            return ManagerToolkit.Map<List<TeamEntity>>(teams);
        }

        public async Task<TeamEntity> GetCachedTeamAsync(string userId, int teamId)
        {
            await _semaphore.WaitAsync();
            try
            {
                var team = await _teamRepository.GetTeamAsync(userId, teamId);
                return ManagerToolkit.Map<TeamEntity>(team);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task UnsubscribeHubTopicsAsync()
        {
            await _teamHubService.UnsubscribeHubTopicsAsync(ManagerToolkit.SessionId);
        }
    }
}
