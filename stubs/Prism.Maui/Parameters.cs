// Stand-in for Prism.Maui (Prism.Core parameters): key/value parameters for navigation and dialogs, written from the app's calls.
using System.Collections;
using System.Globalization;
using Prism.Common;

namespace Prism.Common
{
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        IEnumerable<T> GetValues<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>An ordered list of pairs; a key may repeat (GetValues reads all of them).</summary>
    public abstract class ParametersBase : IParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new();

        protected ParametersBase() { }

        /// <summary>Parses "[?]k=v&amp;k=v", URL-unescaping keys and values and keeping repeated keys.</summary>
        protected ParametersBase(string query)
        {
            if (string.IsNullOrEmpty(query)) return;
            foreach (var part in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = part.IndexOf('=');
                var key = Uri.UnescapeDataString(eq < 0 ? part : part[..eq]);
                var value = eq < 0 ? string.Empty : Uri.UnescapeDataString(part[(eq + 1)..]);
                _entries.Add(new(key, value));
            }
        }

        public void Add(string key, object value) => _entries.Add(new(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key)
        {
            foreach (var e in _entries.Where(e => e.Key == key))
                return (T)Convert(e.Value, typeof(T));
            return default;
        }

        public IEnumerable<T> GetValues<T>(string key) =>
            _entries.Where(e => e.Key == key).Select(e => (T)Convert(e.Value, typeof(T))).ToList();

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var e in _entries.Where(e => e.Key == key))
            {
                try
                {
                    value = (T)Convert(e.Value, typeof(T));
                    return true;
                }
                catch (Exception ex) when (ex is FormatException or InvalidCastException or ArgumentException or OverflowException)
                {
                    break;
                }
            }
            value = default;
            return false;
        }

        /// <summary>Same type: as is; enums: Enum.Parse / Enum.ToObject; else Convert.ChangeType with the current culture.</summary>
        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
                return value is string s ? Enum.Parse(target, s) : Enum.ToObject(target, value);
            return System.Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters : IParameters { }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        /// <summary>
        /// Only the empty constructor exists here; Prism's NavigationParameters can also be built
        /// from a query string.
        /// </summary>
        public NavigationParameters() { }

        /// <summary>Set by the navigation service on the copy it hands to the view models.</summary>
        internal NavigationMode? Mode { get; set; }
    }

    /// <summary>
    /// Only Back and New exist here; Prism's NavigationMode also has Forward and Refresh.
    /// </summary>
    public enum NavigationMode { Back, New }

    public static class NavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters) =>
            (parameters as NavigationParameters)?.Mode
            ?? throw new ArgumentNullException(nameof(parameters), "The parameters carry no navigation mode: they did not come from the navigation service.");
    }
}

namespace Prism.Services
{
    public interface IDialogParameters : IParameters { }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters() { }
        public DialogParameters(string query) : base(query) { }
    }
}
