// Stand-in for CommunityToolkit.Maui: Toast (Alerts) with IToast and ToastDuration (Core); the host shows the text.
using System.Threading;
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }

    public interface IToast
    {
        string Text { get; }
        ToastDuration Duration { get; }
        double TextSize { get; }
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    public class Toast : IToast
    {
        /// <summary>Set by the host to show a toast; when unset the text goes to the console.</summary>
        public static Action<string> Shown { get; set; }

        public string Text { get; private init; } = string.Empty;
        public ToastDuration Duration { get; private init; }
        public double TextSize { get; private init; }

        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
            new Toast { Text = message ?? string.Empty, Duration = duration, TextSize = textSize };

        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            if (Shown is { } shown) shown(Text);
            else Console.WriteLine($"[toast] {Text}");
            return Task.CompletedTask;
        }
    }
}
