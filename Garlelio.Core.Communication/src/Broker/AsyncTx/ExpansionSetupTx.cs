/*
 * Sends an expansion setup through the AsyncTxBase cycle and confirms it against the cached
 * ExpansionSetup. BeginSend clears the cache's receive time and restarts the counters. The base
 * class then writes, requests info by CommandType and calls MatchEqual until it matches or gives
 * up.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class ExpansionSetupTx : AsyncTxBase<ExpansionSetupSchema>, IExpansionSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public ExpansionSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoExpansionSetup;

        public override void CmdWrite()
        {
            // The full setup goes in one write, with no part number.
            CmdTx.Write(Setup);
        }

        public override void BeginSend(ExpansionSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ExpansionSetup;
            lock (thisSchema.thisLock)
            {
                // With CollectRxTime at MinValue, MatchEqual returns false until a new reply
                // arrives.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            // The short interval is set again because the last run may have left IntervalRqstReply
            // in place.
            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.ExpansionSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    // Only a reply received after BeginSend is compared with Setup.
                    if (thisSchema.CollectRxTime != DateTime.MinValue)
                    {
                        match = thisSchema.EqualTo(Setup);
                    }
                }
            }

            return match;
        }
    }
}
