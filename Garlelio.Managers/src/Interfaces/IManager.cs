namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// Marker for the managers of this assembly. PrismStartup registers every class X whose
    /// interface IX derives from it as a singleton.
    /// </summary>
    public interface IManager
    {
    }
}
