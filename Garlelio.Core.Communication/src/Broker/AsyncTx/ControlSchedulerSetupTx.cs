/*
 * Sends a scheduler setup with its own timer sequence instead of the stage logic in AsyncTxBase.
 * Each tick raises Part. Parts 1 and 2 write the two setup parts, and parts 3 and 4 request
 * scheduler A and scheduler B info. Part 5 checks the cached ControlSchedulerSetup against Setup.
 * A match raises SavedOk, and a failure restarts the sequence until the attempt limit raises
 * ErrorTimeout. The timer stays at IntervalShort throughout, so the check runs one short interval
 * after the last request.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class ControlSchedulerSetupTx : AsyncTxBase<ControlSchedulerSetupSchema>, IControlSchedulerSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        /// <summary>
        /// The overridden tick compares Part with fixed numbers, so this StageCount does not affect
        /// the sequence.
        /// </summary>
        protected override int StageCount { get; set; } = 3;

        public ControlSchedulerSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        public override void BeginSend(ControlSchedulerSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ControlSchedulerSetup;
            lock (thisSchema.thisLock)
            {
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            StageCount = 3;

            // Attempt and Part restart here, so a new send always gets the full four cycles.
            Attempt = 1;

            Part = 0;

            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }

        /// <summary>
        /// The Timer Tick
        /// </summary>
        protected override void TimerAgentOnTick(object sender, EventArgs e)
        {
            lock (ThisLock)
            {
                if (IsBusy) return;
                IsBusy = true;
            }

            try
            {
                Part++;

                // Trace at 350 ms per tick: ticks 1 to 4 send, tick 5 checks, and a failed check
                // sets Part to 0 so tick 6 writes part 1 again.
                switch (Part)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        CmdWrite();
                        break;
                    default:
                        // As in the base class, a match wins over the attempt limit. The fourth
                        // failed check, with Attempt at 4, raises ErrorTimeout.
                        if (MatchEqual())
                        {
                            TimerAgent.Stop();
                            InvokeSaved();
                        }
                        else if (Attempt > 3)
                        {
                            TimerAgent.Stop();
                            InvokedError();
                        }
                        else if (Part > 4)
                        {
                            // Part is always above 4 in this branch, so every failed check below
                            // the limit restarts the cycle.
                            TimerAgent.SetInterval(IntervalShort);
                            Part = 0;
                            Attempt++;
                        }
                        break;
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

        public override void CmdWrite()
        {
            // Any Part outside 1 to 4 sends nothing.
            switch (Part)
            {
                case 1:
                    CmdTx.Write(Setup, 1);
                    break;
                case 2:
                    CmdTx.Write(Setup, 2);
                    break;
                case 3:
                    CmdTx.RequestInfo(CmdRequestTypes.SchedulerASetupInfo);
                    break;
                case 4:
                    CmdTx.RequestInfo(CmdRequestTypes.SchedulerBSetupInfo);
                    break;
            }
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.ControlSchedulerSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    if (thisSchema.CollectRxTime != DateTime.MinValue)
                    {
                        // Only a reply received after BeginSend is compared, since BeginSend
                        // resets CollectRxTime.
                        match = thisSchema.EqualTo(Setup);
                    }
                }
            }

            return match;
        }
    }
}
