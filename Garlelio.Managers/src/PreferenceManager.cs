using Garlelio.Managers.Interfaces;
using Garlelio.Repositories.Interfaces;
using System.Text.Json;

namespace Garlelio.Managers
{
    /// <summary>
    /// Keeps the values as JSON (System.Text.Json, so the entities' JsonPropertyName names apply)
    /// in the preference repository, through its blocking members because callers do not await.
    /// </summary>
    public class PreferenceManager : IPreferenceManager
    {
        private readonly IPreferenceRepository _preferenceRepository;

        public PreferenceManager(IPreferenceRepository preferenceRepository)
        {
            _preferenceRepository = preferenceRepository;
        }

        public T Get<T>(string key, T defaultValue)
        {
            var json = _preferenceRepository.Get(key);
            return json == null ? defaultValue : JsonSerializer.Deserialize<T>(json);
        }

        /// <summary>
        /// A null value removes the key, as the platform preferences do, so Get returns the
        /// caller's default for it again.
        /// </summary>
        public void Set(string key, object value)
        {
            if (value == null)
                _preferenceRepository.Remove(key);
            else
                _preferenceRepository.Set(key, JsonSerializer.Serialize(value));
        }

        public void Remove(string key)
        {
            _preferenceRepository.Remove(key);
        }
    }
}
