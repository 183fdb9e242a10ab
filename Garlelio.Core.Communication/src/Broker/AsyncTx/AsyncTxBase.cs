/*
 * Sends one setup on a timer, then reads it back and verifies it. Each tick raises Part. Parts
 * below StageCount call CmdWrite. The part equal to StageCount slows the timer to
 * IntervalRqstReply and calls RequestInfo. The next tick asks MatchEqual whether the cached reply
 * equals Setup. A match stops the timer and raises SavedOk. Otherwise the cycle restarts with
 * Attempt raised, until the attempt limit stops the timer with ErrorTimeout. Derived classes must
 * set Setup, StageCount, Attempt and Part in BeginSend before starting the timer.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public abstract class AsyncTxBase<TSetup>: IAsyncTxSetup<TSetup> where TSetup : new()
    {
        protected readonly ISenderProxy CmdTx;
        protected bool IsBusy;

        /// <summary>
        /// Part is 0 at the start of each cycle, so the first tick of a cycle works on part 1.
        /// </summary>
        protected ushort Part;

        protected virtual int StageCount { get; set; } = 2;

        protected const int IntervalShort = 350;
        protected const int IntervalRqstReply = 1000;


        protected int Attempt = 1;

        protected virtual CommandTypes CommandType { get; }

        protected TSetup Setup { get; set; }

        protected readonly object ThisLock = new object();

        protected AsyncTxBase(
            ITimer timer,
            ISenderProxy cmdTx)
        {
            CmdTx = cmdTx;

            TimerAgent = timer;
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Tick += TimerAgentOnTick;
        }

        /// <summary>
        /// The Timer Tick
        /// </summary>
        protected virtual void TimerAgentOnTick(object sender, EventArgs e)
        {
            // Skips a tick that overlaps one still running. Unlike the sub-task base, exceptions
            // are not caught, but IsBusy is still cleared when one is thrown.
            lock (ThisLock)
            {
                if (IsBusy) return;
                IsBusy = true;
            }

            try
            {
                Part++;

                // With StageCount 2: tick 1 writes part 1, tick 2 requests info, and tick 3 checks
                // the reply 1000 ms later.
                if (Part < StageCount)
                {
                    CmdWrite();
                }
                else if (Part == StageCount)
                {
                    TimerAgent.SetInterval(IntervalRqstReply);
                    RequestInfo();
                }
                else if (MatchEqual())
                {
                    TimerAgent.Stop();
                    InvokeSaved();
                }
                else if (Attempt > 3)
                {
                    TimerAgent.Stop();
                    InvokedError();
                }
                else if (Part > StageCount)
                {
                    // Restores the short interval that the request stage raised, so the rewrite
                    // starts promptly.
                    TimerAgent.SetInterval(IntervalShort);
                    Part = 0;
                    Attempt++;
                }
            }
            finally
            {
                lock (ThisLock)
                {
                    IsBusy = false;
                }
            }
        }

        protected ITimer TimerAgent { get; set; }

        protected virtual void RequestInfo()
        {
            CmdTx.RequestInfo(this.CommandType);
        }

        public abstract void CmdWrite();

        public abstract void BeginSend(TSetup setup);

        public event EventHandler SavedOk;

        public event EventHandler ErrorTimeout;

        public abstract bool MatchEqual();


        protected void InvokeSaved()
        {
            SavedOk?.Invoke(this, EventArgs.Empty);
        }

        protected void InvokedError()
        {
            ErrorTimeout?.Invoke(this, EventArgs.Empty);
        }
    }
}
