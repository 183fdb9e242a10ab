/*
 * Listens on the app-wide weak-reference messenger for RequestBackModel messages and turns each
 * one into a call of the action that is currently set. It registers on construction and removes
 * every registration for this instance when it is finalized.
 */
using BrilaRo.Models;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace BrilaRo.Services;

public class ListenerService : IListenerService
{
    #region Ctors

    public ListenerService()
    { RegisterListeners(); }

    ~ListenerService()
    { UnregisterListeners(); }

    #endregion

    #region Private Methods

    private void RegisterListeners()
    {
        // The weak-reference messenger does not keep this recipient alive, so the instance can
        // still be collected and its finalizer can run.
        WeakReferenceMessenger.Default
            .Register<RequestBackModel>(this, RequestBack);
    }

    private void UnregisterListeners()
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    private void RequestBack(object recipient, RequestBackModel message)
    {
        // Nothing happens if no action is set when a message arrives.
        DoWhenReceivedRequestBack?.Invoke();
    }

    #endregion

    #region Implementation of IListenerService

    /// <summary>
    /// Setting this replaces the previous action, so only one handler runs for each message.
    /// </summary>
    public Action? DoWhenReceivedRequestBack { get; set; }

    #endregion
}
