namespace Garlelio.Core.ToolkitBase.Interfaces
{
    /// <summary>
    /// Marker for the request entities sent to the hub.
    /// </summary>
    public interface IRequestEntity
    {
    }
}
