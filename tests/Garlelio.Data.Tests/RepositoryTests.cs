/*
 * Runs DeviceRepository, TeamRepository and PreferenceRepository against one AppDatabase that all
 * tests in the class share. The static initializer points XDG_DATA_HOME at a fresh temp folder
 * before AppDatabase is constructed, so the database file is created in that folder. Because the
 * database is shared, each test works on its own ids and keys, and the results must not depend on
 * test order.
 */
using Garlelio.DataObjects;
using Garlelio.Repositories;
using Garlelio.Repositories.Database;

namespace Garlelio.Data.Tests;

/// <summary>
/// The repositories on a real SQLite file: the database lives under LocalApplicationData, which
/// the tests point at a folder of their own through XDG_DATA_HOME.
/// </summary>
public class RepositoryTests
{
    /// <summary>
    /// A static initializer runs once, before first use, so the folder and the environment variable
    /// are in place before any test builds a repository.
    /// </summary>
    private static readonly AppDatabase Db = Open();

    private static AppDatabase Open()
    {
        // The "N" format writes the GUID as 32 hex digits without hyphens, which gives every run a
        // new folder.
        var folder = Path.Combine(Path.GetTempPath(), "garlelio-data-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // Set before new AppDatabase(), because the database places its file under this folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        return new AppDatabase();
    }

    [Fact]
    public async Task Device_is_saved_and_read_back_and_a_second_save_replaces_it()
    {
        var repo = new DeviceRepository(Db);

        await repo.SaveDeviceAsync(new DeviceDto { Id = 4711, Name = "Shed", SerialNumber = 123456, Code = "AB" });
        // Same Id 4711 with no Code: the second save replaces the whole row, so Code reads back
        // null instead of keeping "AB".
        await repo.SaveDeviceAsync(new DeviceDto { Id = 4711, Name = "Shed 2", SerialNumber = 123456 });

        var device = await repo.GetDeviceAsync(4711);
        Assert.Equal("Shed 2", device.Name);
        Assert.Equal(123456, device.SerialNumber);
        Assert.Null(device.Code);
        Assert.Single(await repo.GetDevicesAsync([4711]));
        // The database file name is fixed and must sit directly in the XDG_DATA_HOME folder.
        Assert.True(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME")!, "3ca75ddf-1460-4c4c-829d-bat.db3")));
    }

    [Fact]
    public async Task Teams_are_kept_per_user()
    {
        var repo = new TeamRepository(Db);

        await repo.SaveTeamsAsync("alice", [new TeamDto { TeamId = 7, TeamName = "Boat" }, new TeamDto { TeamId = 8, TeamName = "Cabin" }]);
        // Team 7 is saved for both users under different names; neither save overwrites the other,
        // so rows are kept per user and team.
        await repo.SaveTeamsAsync("bob", [new TeamDto { TeamId = 7, TeamName = "Farm" }]);

        Assert.Equal(2, (await repo.GetTeamsAsync("alice")).Count);
        Assert.Equal("Farm", (await repo.GetTeamAsync("bob", 7)).TeamName);

        // ClearAsync removes only the given user's teams; the other user's team 7 is still there.
        await repo.ClearAsync("alice");
        Assert.Empty(await repo.GetTeamsAsync("alice"));
        Assert.Single(await repo.GetTeamsAsync("bob"));
    }

    [Fact]
    public async Task Preference_set_twice_keeps_one_row_per_key_and_group()
    {
        var repo = new PreferenceRepository(Db);

        await repo.SetAsync("theme", "dark", "ui");
        await repo.SetAsync("theme", "light", "ui");
        // Set without a group writes a row apart from the "ui" group, so "theme" now has two rows,
        // each reading back its own value.
        repo.Set("theme", "blue");

        Assert.Equal("light", await repo.GetAsync("theme", "ui"));
        Assert.Equal("blue", repo.Get("theme"));
        await repo.RemoveAsync("theme", "ui");
        // Removing the "ui" entry leaves the ungrouped one in place.
        Assert.False(await repo.ContainsKeyAsync("theme", "ui"));
        Assert.True(await repo.ContainsKeyAsync("theme"));
    }
}
