/*
 * Sends a critical setup through the AsyncTxBase cycle, with a stage count that depends on the
 * broker's transport mode. Each write passes Part, so the setup can go out in several parts.
 * BeginSend clears the cached ControlCriticalSetup receive time. MatchEqual accepts only a fresh
 * reply that equals Setup.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class CriticalSetupTx : AsyncTxBase<ControlCriticalSetupSchema>, ICriticalSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public CriticalSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoCriticalSetup;

        public override void CmdWrite()
        {
            // Part tells the sender which section of the setup to write on this tick.
            CmdTx.Write(Setup, Part);
        }

        public override void BeginSend(ControlCriticalSetupSchema setup)
        {
            Setup = setup;

            var thisSchema = _data.ControlCriticalSetup;

            lock (thisSchema.thisLock)
            {
                // Marking the cache as not received keeps an earlier reply from confirming this
                // send.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            if (_broker.TransportMode == TransportModes.Wifi)
            {
                // Over Wifi, ticks 1 to 3 write parts 1 to 3, tick 4 requests info and tick 5
                // checks.
                StageCount = 4;
            }
            else
            {
                // Over other transports, only part 1 is written before the request on tick 2.
                StageCount = 2;
            }

            Attempt = 1;

            Part = 0;

            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }


        public override bool MatchEqual()
        {
            var match = false;
            var thisSchema = _data.ControlCriticalSetup;

            if (thisSchema != null)
            {
                lock (thisSchema.thisLock)
                {
                    // Compares only after a new reply has set CollectRxTime. Otherwise it returns
                    // false and the base class retries.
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
