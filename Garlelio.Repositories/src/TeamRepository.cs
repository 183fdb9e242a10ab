/*
 * Stores and reads the teams belonging to one user, each row stamped with that user's id so clears
 * and lookups stay within it.
 */
using Garlelio.DataObjects;
using Garlelio.Repositories.Base;
using Garlelio.Repositories.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;

namespace Garlelio.Repositories
{
    public class TeamRepository : RepositoryBase, ITeamRepository
    {
        public TeamRepository(IAppDatabase db) : base(db)
        {
        }

        public async Task SaveTeamsAsync(string userId, List<TeamDto> teams)
        {
            // The user id is written onto the caller's team objects, and each team goes through
            // InsertAsync, never an update, so rows already saved for the user are not replaced.
            foreach (var item in teams)
            {
                item.UserId = userId;
                await DB.InsertAsync(item);
            }
        }

        public async Task ClearAsync(string userId)
        {
            var items = await DB.ToListAsync<TeamDto>(x => x.UserId == userId);
            foreach (var item in items)
            {
                await DB.DeleteAsync<TeamDto>(item.Id);
            }
        }

        public async Task<TeamDto> GetTeamAsync(string userId, int teamId)
        {
            // Matches TeamId rather than the row's Id, scoped to the user; null when that user has
            // no such team.
            return await DB.FirstOrDefaultAsync<TeamDto>(x => x.UserId == userId && x.TeamId == teamId);
        }

        public async Task<List<TeamDto>> GetTeamsAsync(string userId)
        {
            return await DB.ToListAsync<TeamDto>(x => x.UserId == userId);
        }
    }
}
