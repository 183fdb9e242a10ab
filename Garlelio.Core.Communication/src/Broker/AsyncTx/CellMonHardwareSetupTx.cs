/*
 * Sends a cell group setup through the AsyncTxBase write, request and verify cycle. It confirms
 * the setup against the cached CellGroupSetup. BeginSend clears the cache's receive time and
 * restarts the counters. MatchEqual only compares once a new reply has set that time again.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class CellMonHardwareSetupTx : AsyncTxBase<CellGroupSetupSchema>, ICellMonHardwareSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public CellMonHardwareSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data) :
            base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType => CommandTypes.InfoCellGroupSetup;

        public override void CmdWrite()
        {
            // With StageCount 2, this is only called with Part equal to 1.
            CmdTx.Write(Setup, Part);
        }

        public override void BeginSend(CellGroupSetupSchema setup)
        {
            this.Setup = setup;

            var thisSchema = _data.CellGroupSetup;

            lock (thisSchema.thisLock)
            {
                // Marking the cache as not received stops MatchEqual from accepting data that
                // arrived before this send.
                thisSchema.CollectRxTime = DateTime.MinValue;
            }

            _ = _broker.TransportMode;

            StageCount = 2;

            Attempt = 1;

            Part = 0;

            // Reset to the short interval, because an earlier run may have left the timer at
            // IntervalRqstReply.
            TimerAgent.SetInterval(IntervalShort);

            TimerAgent.Start();
        }



        public override bool MatchEqual()
        {
            var match = false;

            var thisSchema = _data.CellGroupSetup;

            // Returns false when there is no cache, or when nothing has been received since
            // BeginSend.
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
