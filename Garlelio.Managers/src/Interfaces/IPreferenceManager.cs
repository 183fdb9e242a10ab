namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// Stored app context: values of any type, kept as JSON under a key.
    /// </summary>
    public interface IPreferenceManager : IManager
    {
        /// <summary>
        /// Returns defaultValue when the key is not stored.
        /// </summary>
        T Get<T>(string key, T defaultValue);

        void Set(string key, object value);

        void Remove(string key);
    }
}
