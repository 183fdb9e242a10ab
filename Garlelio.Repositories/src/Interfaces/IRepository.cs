namespace Garlelio.Repositories.Interfaces;

/// <summary>
/// Marker for repository interfaces; PrismStartup registers every class of this assembly whose
/// interface derives from it.
/// </summary>
public interface IRepository
{
}
