/*
 * Runs a multi-step transmit job from a timer. Every 100 ms tick calls Processing_Task, which
 * derived classes override to move through their own Step and Attempt values and send through
 * CmdTx. A lock-guarded busy flag drops any tick that overlaps one still running, and an exception
 * from a step is swallowed so the timer keeps going. Results are reported by storing text in
 * StatusMessage or SubTaskMessage first and then raising the matching event. Processing_ErrorTask
 * ends a job by stopping the timer and raising ErrorTimeout.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public abstract class AsyncSubTaskTxBase<TSetup> : IAsyncSubTaskTxSetup<TSetup> where TSetup : new()
    {
        protected readonly ISenderProxy CmdTx;
        /// <summary>
        /// Set while a tick is inside Processing_Task. It is only read and written under _thisLock.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// These limits are declared for derived classes; nothing in this base class reads them.
        /// </summary>
        protected abstract int MaxAttempts { get; }
        protected abstract int IntervalShort { get; }
        protected abstract int IntervalMonitor { get; }
        protected abstract int MaxConnectAttempts { get; }
        protected abstract int IntervalRqstReply { get; }


        protected int Attempt = 1;

        /// <summary>
        /// Starts as a fresh TSetup, which is why TSetup needs new(). Derived code never sees a
        /// null Setup, even before BeginSend.
        /// </summary>
        protected TSetup Setup { get; set; } = new TSetup();

        private readonly object _thisLock = new object();

        protected AsyncSubTaskTxBase(
            ITimer timer,
            ISenderProxy cmdTx)
        {
            CmdTx = cmdTx;

            TimerAgent = timer;
            // The timer is configured and subscribed here but not started. Processing_ErrorTask is
            // the only member of this class that stops it.
            TimerAgent.SetInterval(100);
            TimerAgent.Tick += TimerAgentOnTick;
        }

        /// <summary>
        /// The Timer Tick
        /// </summary>
        private void TimerAgentOnTick(object sender, EventArgs e)
        {
            lock (_thisLock)
            {
                if (_isBusy) return;
                _isBusy = true;
            }

            try
            {
                // An exception is discarded here, so a failing step leaves the timer running and
                // the next tick calls Processing_Task again.
                Processing_Task();
            }
            catch (Exception)
            {
            }

            lock (_thisLock)
            {
                // Always reached, because the catch above never rethrows, so one failure cannot
                // leave later ticks locked out.
                _isBusy = false;
            }
        }

        protected virtual void Processing_Task() { }

        protected void InvokeSavedEvent()
        {
            SavedOk?.Invoke(this, EventArgs.Empty);
        }

        protected void InvokeErrorTimeoutEvent()
        {
            ErrorTimeout?.Invoke(this, EventArgs.Empty);
        }

        protected void InvokeProgressTaskEvent()
        {
            ProgressTask?.Invoke(this, EventArgs.Empty);
        }
        protected void InvokeSubTaskSuccessEvent()
        {
            SubTaskSuccess?.Invoke(this, EventArgs.Empty);
        }

        protected void InvokeSubTaskErrorEvent()
        {
            SubTaskError?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Processing_ErrorTask()
        {
            // The timer is stopped before the event fires, so no further tick runs unless a
            // handler restarts it.
            TimerAgent.Stop();
            InvokeErrorTimeoutEvent();
        }

        /// <summary>
        /// General Communication Status
        /// </summary>
        public string StatusMessage { get; set; }
        public string SubTaskMessage { get; set; }

        protected void OnProgressTask(string message)
        {
            // The message is stored before the event is raised, so handlers that read
            // StatusMessage see the new text. The two helpers below do the same with
            // SubTaskMessage.
            StatusMessage = message;
            InvokeProgressTaskEvent();
        }
        protected void OnSubTaskSuccess(string message)
        {
            SubTaskMessage = message;
            InvokeSubTaskSuccessEvent();
        }
        protected void OnSubTaskError(string message)
        {
            SubTaskMessage = message;
            InvokeSubTaskErrorEvent();
        }
        public event EventHandler ProgressTask;
        public event EventHandler SubTaskSuccess;
        public event EventHandler SubTaskError;
        public event EventHandler SavedOk;
        public event EventHandler ErrorTimeout;
        public int Step { get; set; }

        protected ITimer TimerAgent { get; set; }

        public abstract void BeginSend(TSetup setup);
    }
}
