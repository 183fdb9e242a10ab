/*
 * Sends a time-sync setup and confirms it against the cached received time-sync setup. BeginSend
 * stores the target, resets the cache's receive time, fixes the stage count at two and starts the
 * timer at the short interval. CmdWrite writes the stored setup. MatchEqual only succeeds for a
 * reply that was recorded after the reset and equals the target.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class TimeSyncSetupTx : AsyncTxBase<TimeSyncSetupSchema>, ITimeSyncSetupTx
    {
        public TimeSyncSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data)
            : base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoTimeSyncSetup;

        public override void BeginSend(TimeSyncSetupSchema setup)
        {
            Setup = setup;

            // setup is reused for the cached schema; resetting its CollectRxTime under its lock
            // discards any earlier reply.
            setup = _data.TimeSyncSetup;
            lock (setup.thisLock)
            {
                setup.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;
            // Two stages apply whatever the transport mode.
            StageCount = 2;

            Attempt = 1;
            Part = 0;
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Start();
        }

        public override void CmdWrite()
        {
            CmdTx.Write(Setup);
        }

        public override bool MatchEqual()
        {
            bool result = false;
            TimeSyncSetupSchema rx = _data.TimeSyncSetup;

            if (rx != null)
            {
                lock (rx.thisLock)
                {
                    // Without a reply since the reset, or with a null cache, the result is false.
                    if (rx.CollectRxTime != DateTime.MinValue)
                    {
                        result = rx.EqualTo(Setup);
                    }
                }
            }

            return result;
        }

        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;
    }
}
