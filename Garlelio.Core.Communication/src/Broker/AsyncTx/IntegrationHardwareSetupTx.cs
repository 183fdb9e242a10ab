/*
 * Sends a communications channel setup through the AsyncTxBase cycle and verifies it against the
 * cached CommsChSetup. BeginSend resets the cache's receive time and the counters before starting
 * the timer. MatchEqual only compares once a reply has arrived after that reset.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class IntegrationHardwareSetupTx : AsyncTxBase<CommsChSetupSchema>, IIntegrationHardwareSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public IntegrationHardwareSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoCommsChSetup;

        public override void CmdWrite()
        {
            // The whole setup goes in one write, with no part number.
            CmdTx.Write(Setup);
        }

        public override void BeginSend(CommsChSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.CommsChSetup;
            lock (thisSchema.thisLock)
            {
                // This lock must be taken on an existing cached schema, since it has no null check
                // here.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            TimerAgent.SetInterval(IntervalShort);

            // Started last, so the first tick sees the reset Part, Attempt and Setup.
            TimerAgent.Start();
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.CommsChSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    // A cache that is missing or not yet refreshed counts as no match, which leads
                    // to a retry.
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
