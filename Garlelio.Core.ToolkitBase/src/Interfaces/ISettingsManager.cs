/*
 * Offers a single Save call and no way to read or load.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ISettingsManager
    {
        void Save();
    }
}
