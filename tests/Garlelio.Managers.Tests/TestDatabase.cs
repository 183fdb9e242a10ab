using Garlelio.DataObjects;
using Garlelio.Repositories.Database;
using Garlelio.Repositories.Interfaces;

namespace Garlelio.Managers.Tests;

/// <summary>
/// The app database on a file of its own in the temp folder, with its tables made before use.
/// </summary>
public sealed class TestDatabase : MobileDatabase, IAppDatabase
{
    public TestDatabase() : base(Path.Combine(Path.GetTempPath(), $"managers-tests-{Guid.NewGuid():N}.db3"))
    {
        DB.CreateTable<PreferenceDto>();
        DB.CreateTable<TeamDto>();
    }
}
