namespace Garlelio.Repositories.Interfaces;

/// <summary>
/// The app's own database (AppDatabase), registered as a singleton.
/// </summary>
public interface IAppDatabase : IMobileDatabase
{
}
