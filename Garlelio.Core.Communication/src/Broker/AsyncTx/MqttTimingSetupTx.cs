/*
 * Sends an MQTT timing configuration and confirms it by reading it back. BeginSend stores the
 * setup, clears the cached timing record's receive time under the record's lock, sets two stages
 * and starts the timer. CmdWrite writes the setup, RequestInfo asks the device for its timing
 * properties, and MatchEqual reports a match only once a record has been received and equals the
 * setup. Clearing the receive time first means a record cached before this send can't satisfy
 * MatchEqual.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class MqttTimingSetupTx : AsyncTxBase<MqttTimingSetupSchema>, IMqttTimingSetupTx
    {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;

        public MqttTimingSetupTx(ITimer timer, ISenderProxy cmdTx, IConnectionBroker broker, IDataCache data)
                : base(timer, cmdTx)
        {
            _data = data;
            _broker = broker;
        }

        public override void CmdWrite()
        {
            CmdTx.Write(Setup);
        }

        public override void BeginSend(MqttTimingSetupSchema setup)
        {
            // store setup
            this.Setup = setup;

            // Clear data timing
            MqttTimingSetupSchema record = (MqttTimingSetupSchema)_data.MqttTimingSetup;
            // The same lock guards the record in MatchEqual, so the reset and the comparison can't
            // interleave.
            lock (record.thisLock)
            {
                record.CollectRxTime = DateTime.MinValue;
            }

            // Determine type of channel
            _ = _broker.TransportMode;

            // Configure option Parameters
            StageCount = 2;
            Attempt = 1;
            Part = 0;

            // start timer cycle
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Start();
        }

        /// <summary>
        /// Determine if Ok to transmit again MQTT timing config
        /// </summary>
        public override bool MatchEqual()
        {
            bool result = false;

            // The cast throws if the cache holds another type. A null record yields false.
            MqttTimingSetupSchema record = (MqttTimingSetupSchema)_data.MqttTimingSetup;
            if (record != null)
            {
                lock (record.thisLock)
                {
                    // MinValue means no timing record has arrived since BeginSend cleared it.
                    if (record.CollectRxTime != DateTime.MinValue)
                    {
                        result = record.EqualTo(Setup);
                    }
                }
            }

            return result;
        }

        protected override void RequestInfo()
        {
            CmdTx.RequestInfo(CmdRequestTypes.MqttProp_Timing);
        }
    }
}
