// Stand-in for Microsoft.AppCenter: AppCenter.Start with the Analytics and Crashes services; nothing leaves this machine.
using System.Diagnostics;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> started = new();

        /// <summary>The secret of this platform ("platform=secret;..." or a bare secret); null until Start.</summary>
        public static string AppSecret { get; private set; }

        public static bool Configured => AppSecret != null;

        /// <summary>Keeps the app secret and starts each service type once.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = SecretFor(appSecret ?? string.Empty, OperatingSystem.IsAndroid() ? "android" : OperatingSystem.IsIOS() ? "ios" : null);
            foreach (var service in services ?? Array.Empty<Type>())
            {
                if (service == null || started.Contains(service)) continue;
                var start = service.GetMethod("StartService", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                if (start == null) throw new ArgumentException($"{service.Name} is not an App Center service", nameof(services));
                start.Invoke(null, null);
                started.Add(service);
                Debug.WriteLine($"AppCenter: {service.Name} started");
            }
        }

        static string SecretFor(string secrets, string platform)
        {
            if (!secrets.Contains('=')) return secrets;
            foreach (var part in secrets.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=', 2);
                if (platform != null && pair[0].Trim() == platform) return pair[1].Trim();
            }
            return string.Empty;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>Analytics service: enabled by AppCenter.Start; it sends nothing anywhere.</summary>
    public static class Analytics
    {
        public static bool IsEnabled { get; private set; }

        static void StartService() => IsEnabled = true;
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>Crash service: once started, unhandled exceptions are written to the error output.</summary>
    public static class Crashes
    {
        public static bool IsEnabled { get; private set; }

        static void StartService()
        {
            IsEnabled = true;
            AppDomain.CurrentDomain.UnhandledException += (_, e) => Console.Error.WriteLine($"[crash] {e.ExceptionObject}");
            TaskScheduler.UnobservedTaskException += (_, e) => Console.Error.WriteLine($"[crash] {e.Exception}");
        }
    }
}
