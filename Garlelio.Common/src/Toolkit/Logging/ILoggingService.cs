/*
 * Contract for recording an exception message under the name of its source.
 */
namespace Garlelio.Common.Toolkit.Logging;

public interface ILoggingService
{
    void Exception(string source, string message);
}
