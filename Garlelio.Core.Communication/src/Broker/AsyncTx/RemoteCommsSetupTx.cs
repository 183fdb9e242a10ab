/*
 * Sends a remote-comms setup to the device and confirms it by comparing the cached received copy
 * with the one sent. BeginSend stores the target setup, clears the cached copy's receive time,
 * picks the stage count from the transport mode and starts the timer. CmdWrite writes the stored
 * setup for the current Part. MatchEqual returns true only when a reply recorded after that reset
 * equals the target. CmdWrite and MatchEqual override AsyncTxBase members.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class RemoteCommsSetupTx : AsyncTxBase<ControlRemoteSetupSchema>, IRemoteCommsSetupTx
    {
        public RemoteCommsSetupTx(
            ITimer timer,
            ISenderProxy cmdTx,
            IConnectionBroker broker,
            IDataCache data)
            : base(timer, cmdTx)
        {
            _broker = broker;
            _data = data;
        }

        protected override CommandTypes CommandType
        {
            get { return CommandTypes.InfoRemoteSetup; }
        }

        public override void CmdWrite()
        {
            // Part goes out with the setup; BeginSend resets it to 0 for each new send.
            CmdTx.Write(Setup, Part);
        }

        public override void BeginSend(ControlRemoteSetupSchema setup)
        {
            Setup = setup;

            // From here setup names the cached received schema, not the caller's object; clearing
            // its CollectRxTime under its lock marks any earlier reply as stale.
            setup = _data.ControlRemoteSetup;
            lock (setup.thisLock)
            {
                setup.CollectRxTime = DateTime.MinValue;
            }

            // MQTT transport uses three stages; other transports use two.
            if (_broker.TransportMode == TransportModes.MQTT)
            {
                StageCount = 3;
            }
            else
            {
                StageCount = 2;
            }

            // Each new send starts again at attempt 1, part 0, at the short interval.
            Attempt = 1;
            Part = 0;
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Start();
        }

        public override bool MatchEqual()
        {
            bool result = false;
            ControlRemoteSetupSchema rx = _data.ControlRemoteSetup;

            if (rx != null)
            {
                lock (rx.thisLock)
                {
                    // A MinValue receive time means no reply since BeginSend cleared it, so the
                    // result stays false; a null cache also gives false.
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
