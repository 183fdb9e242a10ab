/*
 * Sends a charge control setup through the AsyncTxBase cycle and checks it against the cached
 * ControlChargeSetup. BeginSend clears the cache's receive time and resets StageCount, Attempt and
 * Part before starting the timer. The request stage asks for the charge setup through a
 * CmdRequestTypes value, and MatchEqual compares the reply with Setup.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class ControlChargeTx : AsyncTxBase<ControlChargeSetupSchema>, IControlChargeSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public ControlChargeTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoChargeSetup;

        public override void BeginSend(ControlChargeSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ControlChargeSetup;
            lock (thisSchema.thisLock)
            {
                // Clearing the receive time keeps a reply from before this send from matching
                // Setup.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }

        public override void CmdWrite()
        {
            // StageCount is 2, so only part 1 is written before the request stage.
            CmdTx.Write(Setup, Part);
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.ControlChargeSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    // Compares only after a reply has set CollectRxTime again. Until then the
                    // check fails and the base class retries.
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
            // Replaces the base request, which would send CommandType, with a dedicated charge
            // setup request.
            CmdTx.RequestInfo(CmdRequestTypes.ChargeSetupInfo);
        }
    }
}
