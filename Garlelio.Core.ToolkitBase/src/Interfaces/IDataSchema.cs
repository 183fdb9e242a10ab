namespace Garlelio.Core.ToolkitBase.Interfaces
{
    /// <summary>
    /// Marker for schemas filled from device data (see ILiveDisplayStatusSchema).
    /// </summary>
    public interface IDataSchema
    {
    }
}
