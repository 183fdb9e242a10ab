/*
 * Sends a thermal control setup through the AsyncTxBase cycle and checks it against the cached
 * ControlThermalSetup. BeginSend clears the cache's receive time and restarts the counters. The
 * base class then writes, requests info by CommandType and calls MatchEqual until it matches or
 * attempts run out.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class ControlThermalSetupTx : AsyncTxBase<ControlThermalSetupSchema>, IControlThermalSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public ControlThermalSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoThermalSetup;

        public override void CmdWrite()
        {
            // The whole setup is sent in one write, with no part number.
            CmdTx.Write(Setup);
        }

        public override void BeginSend(ControlThermalSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ControlThermalSetup;
            lock (thisSchema.thisLock)
            {
                // Clearing the receive time stops data from before this send from satisfying
                // MatchEqual.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            // The interval is reset because the previous run may have ended at IntervalRqstReply.
            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }

        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.ControlThermalSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    // Returns false unless a reply has arrived since BeginSend and that reply
                    // equals Setup.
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
