/*
 * Seeds the hub with one verified user and one device, then asks TeamManager twice over MQTT for
 * that user's teams. After the replies it checks the cache, which lives in a temp-file
 * TestDatabase. The event handler counts replies with Interlocked, and the loop polls the count
 * with Volatile.Read, so a round moves on only after its reply arrives. The test expects the
 * seeded hub to answer with one team, "Seed Team".
 */
using Garlelio.Core.Communication.MQTT.Hub;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Repositories;

namespace Garlelio.Managers.Tests;

public class TeamManagerTests
{
    [Fact]
    public async Task TeamsOfAHubReplyAreCachedForTheUserAndReplacedByTheNextReply()
    {
        await using var hub = await HubSession.StartAsync(h =>
        {
            h.AddUser("owner@example.com", "pw", verified: true);
            h.AddSeedDevice(4321, 98765, "Shed");
        });
        var manager = new TeamManager(hub.Toolkit, new TeamHubService(hub.Mqtt), new TeamRepository(new TestDatabase()));
        var replies = 0;
        TeamListResponseEntity last = null;
        manager.TeamListMessageReceived += (_, e) => { last = e; System.Threading.Interlocked.Increment(ref replies); };
        // The user id is upper case, and the cache is later read with the same string.
        var request = new TeamListRequestEntity { UserId = "OWNER@EXAMPLE.COM", MaxItems = 1000, Search = "", SortBy = "nameA" };

        // The cache must be empty before the first request.
        Assert.Empty(await manager.GetCachedTeamsAsync("OWNER@EXAMPLE.COM"));
        // Two requests: the second reply replaces the first in the cache instead of adding to it.
        for (int round = 1; round <= 2; round++)
        {
            await manager.GetTeamsAsync(request);
            // Round 1 waits for one reply and round 2 for two; replies are counted, not matched to
            // their requests.
            await WaitUntil(() => Task.FromResult(System.Threading.Volatile.Read(ref replies) >= round));
        }
        Assert.True(last.IsSuccess);
        Assert.Equal("Seed Team", Assert.Single(last.Teams).TeamName);

        // The reply is stored before the event.
        var team = Assert.Single(await manager.GetCachedTeamsAsync("OWNER@EXAMPLE.COM"));
        Assert.Equal("Seed Team", team.TeamName);
        Assert.Equal("Seed Team", (await manager.GetCachedTeamAsync("OWNER@EXAMPLE.COM", team.TeamId)).TeamName);
        // Another user id finds nothing, so the cache is kept per user.
        Assert.Empty(await manager.GetCachedTeamsAsync("SOMEONE@EXAMPLE.COM"));
    }

    /// <summary>
    /// Polls every 50 ms and fails the test after 10 seconds; the condition is async, so it can
    /// await a repository call.
    /// </summary>
    private static async Task WaitUntil(Func<Task<bool>> condition)
    {
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!await condition())
        {
            Assert.True(DateTime.UtcNow < until, "timed out");
            await Task.Delay(50);
        }
    }
}
