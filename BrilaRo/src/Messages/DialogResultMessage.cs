namespace BrilaRo.Messages;

/// <summary>
/// The button a dialog was closed with, sent through WeakReferenceMessenger to the page that asked.
/// </summary>
public class DialogResultMessage<T>
{
    public DialogResultMessage(T result)
    {
        Result = result;
    }

    public T Result { get; }
}

/// <summary>
/// Sent when a setup page is left through its exit dialog (result 0).
/// </summary>
public class SubscribeToConfigMessage
{
}
