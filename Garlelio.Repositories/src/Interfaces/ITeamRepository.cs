/*
 * Declares team storage scoped by a string user id, with a list save, a clear and two reads.
 */
using Garlelio.DataObjects;

namespace Garlelio.Repositories.Interfaces;

public interface ITeamRepository : IRepository
{
    Task SaveTeamsAsync(string userId, List<TeamDto> teams);

    Task ClearAsync(string userId);

    Task<TeamDto> GetTeamAsync(string userId, int teamId);

    Task<List<TeamDto>> GetTeamsAsync(string userId);
}
