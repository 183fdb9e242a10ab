/*
 * Contract for a multi-step send that is started by BeginSend and reports progress, sub-task
 * success or failure, completion and timeout through events, with status text and the current Step
 * exposed.
 */
using System;

namespace Garlelio.Core.Communication.Broker.AsyncTx.Interface
{
    public interface IAsyncSubTaskTxSetup<in TSetup> where TSetup : new()
    {
        event EventHandler ProgressTask;
        event EventHandler SubTaskSuccess;
        event EventHandler SubTaskError;
        event EventHandler SavedOk;
        event EventHandler ErrorTimeout;
        void BeginSend(TSetup setup);

        string StatusMessage { get; set; }
        string SubTaskMessage { get; set; }
        int Step { get; set; }
    }
}
