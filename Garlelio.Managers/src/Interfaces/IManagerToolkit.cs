namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// What every manager needs: object mapping and the current hub session id.
    /// </summary>
    public interface IManagerToolkit : IManager
    {
        T Map<T>(object source);

        string SessionId { get; }
    }
}
