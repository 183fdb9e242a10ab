/*
 * Sends a state-of-charge limit setup through the AsyncTxBase cycle and confirms it against the
 * cached ControlSocLimitSetup. BeginSend resets the cache's receive time and the cycle counters,
 * then starts the timer at the short interval. The request stage uses a dedicated CmdRequestTypes
 * value, and MatchEqual compares the fresh reply with Setup.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class ControlSoCLimitSetupTx : AsyncTxBase<ControlSocLimitSetupSchema>,
        IControlSoCLimitSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public ControlSoCLimitSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        public override void BeginSend(ControlSocLimitSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ControlSocLimitSetup;
            lock (thisSchema.thisLock)
            {
                // Setting CollectRxTime to MinValue marks the cache as stale until a new reply
                // arrives.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            // Reset explicitly, because an earlier run may have left the timer at
            // IntervalRqstReply.
            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }

        public override void CmdWrite()
        {
            // The full setup goes in one write, with no part number.
            CmdTx.Write(Setup);
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.ControlSocLimitSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    // A cache that has not been refreshed since BeginSend counts as no match,
                    // which leads to a retry.
                    if (thisSchema.CollectRxTime != DateTime.MinValue)
                    {
                        match = thisSchema.EqualTo(Setup);
                    }
                }
            }

            return match;
        }

        protected override void RequestInfo()
        {
            // Replaces the base request and asks for the SoC limit setup info.
            CmdTx.RequestInfo(CmdRequestTypes.SocLimitSetupInfo);
        }
    }
}
