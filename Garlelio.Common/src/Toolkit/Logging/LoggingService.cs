namespace Garlelio.Common.Toolkit.Logging;

/// <summary>
/// Writes log entries to the debug output and the console.
/// </summary>
public class LoggingService : ILoggingService
{
    public void Exception(string source, string message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [Exception] {source}: {message}";
        System.Diagnostics.Debug.WriteLine(line);
        Console.Error.WriteLine(line);
    }
}
