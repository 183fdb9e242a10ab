/*
 * Forwarding is decided by the broker's transport mode as read at the moment of each call, not by
 * the mode at construction. The display status schema is read only by the heartbeat check, which
 * reports whether a heartbeat arrived within the last minute.
 */
using Garlelio.Core.Communication.Poller;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

using System;

namespace Garlelio.Core.Communication.Broker
{
    /// <summary>
    /// Passes start, stop, pause and resume to the net poller only in the Wifi mode; in any
    /// other mode these calls do nothing.
    /// </summary>
    public class CmdScheduler : ICmdScheduler
    {
        private readonly INetSlipTxPoller _netScheduler;
        private readonly ILiveDisplayStatusSchema _liveDisplayStatusSchema;
        private readonly IConnectionBroker _broker;

        public CmdScheduler(IConnectionBroker broker, INetSlipTxPoller netScheduler, ILiveDisplayStatusSchema liveDisplayStatusSchema)
        {
            _netScheduler = netScheduler;
            _liveDisplayStatusSchema = liveDisplayStatusSchema;
            _broker = broker;
        }

        public void Start()
        {
            // The mode is read again on every call, so a Stop or Pause reaches the poller only if
            // the broker is in Wifi mode at that moment.
            switch (_broker.TransportMode)
            {
                case TransportModes.Wifi:
                    _netScheduler.Start();
                    break;
            }
        }
        public void Stop()
        {
            switch (_broker.TransportMode)
            {
                case TransportModes.Wifi:
                    _netScheduler.Stop();
                    break;
            }
        }
        public void Pause()
        {
            switch (_broker.TransportMode)
            {
                case TransportModes.Wifi:
                    _netScheduler.Pause();
                    break;
            }
        }
        public void Resume()
        {
            switch (_broker.TransportMode)
            {
                case TransportModes.Wifi:
                    _netScheduler.Resume();
                    break;
            }
        }
        /// <summary>
        /// Returns true only when a heartbeat time is set and it is less than one minute before
        /// now. For example, a heartbeat 59 seconds ago gives true, 60 seconds ago gives false, and
        /// no heartbeat gives false. A timestamp in the future gives a negative elapsed time, which
        /// also counts as recent.
        /// </summary>
        public bool HasRecentHeatbeat()
        {
            // Local time is used, so HeartbeatRxTime must also be local time for the subtraction
            // to be meaningful.
            var now = DateTime.Now;
            var t = _liveDisplayStatusSchema.HeartbeatRxTime;
            if (t.HasValue)
            {
                var elapsed = now.Subtract(t.Value);
                return (elapsed.TotalMinutes < 1);
            }
            else return false;
        }
    }
}
