/*
 * Contract for a single send that is started by BeginSend, written by CmdWrite and checked by
 * MatchEqual, with the outcome raised as SavedOk or ErrorTimeout.
 */
using System;

namespace Garlelio.Core.Communication.Broker.AsyncTx.Interface
{
    public interface IAsyncTxSetup<in TSetup> where TSetup : new()
    {
        event EventHandler SavedOk;
        event EventHandler ErrorTimeout;

        void CmdWrite();
        void BeginSend(TSetup setup);
        bool MatchEqual();
    }
}
