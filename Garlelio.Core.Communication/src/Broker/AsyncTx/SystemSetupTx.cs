/*
 * Writes a system setup to the device and checks it by comparing the cached received system setup
 * with the target. BeginSend records the target, wipes the cache's receive time, sets two stages
 * and starts the timer at the short interval. CmdWrite sends the stored setup. MatchEqual is true
 * only when a reply that arrived after the wipe equals the target.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class SystemSetupTx : AsyncTxBase<SystemSetupSchema>, ISystemSetupTx
    {
        public SystemSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data)
            : base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoSystemSetup;

        public override void CmdWrite()
        {
            CmdTx.Write(Setup);
        }

        public override void BeginSend(SystemSetupSchema setup)
        {
            Setup = setup;

            // The parameter is reused for the cached schema; its CollectRxTime is reset under its
            // lock so an old reply cannot satisfy MatchEqual.
            setup = _data.SystemSetup;
            lock (setup.thisLock)
            {
                setup.CollectRxTime = DateTime.MinValue;
            }

            // Both transport modes set two stages.
            if (_broker.TransportMode == TransportModes.MQTT)
            {
                StageCount = 2;
            }
            else
            {
                StageCount = 2;
            }

            // Counters restart at attempt 1, part 0 for every send.
            Attempt = 1;
            Part = 0;
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Start();
        }

        public override bool MatchEqual()
        {
            bool result = false;
            SystemSetupSchema rx = _data.SystemSetup;

            if (rx != null)
            {
                lock (rx.thisLock)
                {
                    // A null cache, or a receive time still at MinValue, leaves the result false.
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
