/*
 * Sends a discharge control setup through the AsyncTxBase cycle and verifies it against the cached
 * ControlDischargeSetup. BeginSend clears the cache's receive time so that only a fresh reply can
 * match. MatchEqual compares that reply with Setup once it has arrived.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class ControlDischargeSetupTx : AsyncTxBase<ControlDischargeSetupSchema>,
        IControlDischargeSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public ControlDischargeSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoDischargeSetup;

        public override void BeginSend(ControlDischargeSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ControlDischargeSetup;
            lock (thisSchema.thisLock)
            {
                // The cached schema must exist here, because its lock object is taken without a
                // null check.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            TimerAgent.SetInterval(IntervalShort);

            // Started last, so the first tick sees Part 0, Attempt 1 and the new Setup.
            TimerAgent.Start();
        }

        public override void CmdWrite()
        {
            // The whole setup is written in one call, with no part number.
            CmdTx.Write(Setup);
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.ControlDischargeSetup;

            // Returns false when there is no cache, or when no reply has arrived since BeginSend.
            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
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
