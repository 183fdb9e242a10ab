/*
 * Runs a periodic health check over cached device status. Every 10 seconds a timer tick asks the
 * connection broker to run its watchdog, then clears each cached status group that is stale or was
 * received while the link is now down, resets cell-node readings, and now and then asks the device
 * to sync its clock. The constructor creates the timer, but nothing runs until Start is called;
 * Stop pauses the timer and Dispose releases it. Ticks run on the thread pool, and the IsBusy
 * flag, held under thisLock, makes a tick return at once while an earlier review is still running.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Timers;


namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class WatchDogAgent : IWatchDogAgent, IDisposable
    {
        private readonly IConnectionBroker _connectionBroker;
        private readonly IDataCache _dataCache;
        private readonly IWatchMonToolkitSettings _watchMonToolkitSettings;
        private readonly IConnectionMsgHeader _stats;
        private readonly ISenderProxy _senderProxy;

        private System.Timers.Timer watchDogTmr;
        /// <summary>
        /// Set while a review runs; it is read and written only under thisLock.
        /// </summary>
        private bool IsBusy;
        private readonly object thisLock = new object();
        internal readonly object reviewDeviceRtcLock = new object();
        /// <summary>
        /// This starts at construction time, so the first clock-sync check waits 15 minutes after
        /// the agent is created.
        /// </summary>
        private DateTime rtcProcessTime = DateTime.UtcNow;

        public WatchDogAgent(IConnectionBroker connectionBroker, IDataCache dataCache, IWatchMonToolkitSettings watchMonToolkitSettings, IConnectionMsgHeader connectionMsgHeader, ISenderProxy senderProxy)
        {
            _connectionBroker = connectionBroker;
            _dataCache = dataCache;
            _watchMonToolkitSettings = watchMonToolkitSettings;
            _stats = connectionMsgHeader;
            _senderProxy = senderProxy;
            Init();
        }

        public void Init()
        {
            watchDogTmr = new System.Timers.Timer();
            watchDogTmr.Interval = 10000;
            watchDogTmr.Elapsed += new ElapsedEventHandler(WatchDogTmr_Elapsed);
        }

        public void Start()
        {
            watchDogTmr.Start();
        }

        public void Stop()
        {
            watchDogTmr.Stop();
        }

        private void WatchDogTmr_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                if (IsBusy)
                    return;
                else
                    IsBusy = true;
            }

            // Any exception from the review is swallowed, so the timer keeps ticking and IsBusy is
            // always reset below.
            try
            {
                Review();
            }
            catch (System.Exception)
            {

            }

            lock (thisLock)
                IsBusy = false;
        }

        private void Review()
        {
            // HasMissingStatus is passed as a delegate, so the broker decides when to call it.
            _connectionBroker.Watchdog(HasMissingStatus);

            var deviceTime = DateTime.Now;
            // Timeouts are negative seconds, so AddSeconds below moves back from the reference
            // time; the default keeps 10 minutes of history. Example: a reference time of 12:00
            // with no MQTT gives a cutoff of 11:50.
            double timeOut = -TimeSpan.FromMinutes(10).TotalSeconds;
            if (_connectionBroker.TransportMode == TransportModes.MQTT)
            {
                if (_dataCache.SystemStatus.MqttDetectOnlineLink)
                {
                    if (_dataCache.SystemStatus.MqttDeviceRxOnline)
                        timeOut = -TimeSpan.FromDays(2).TotalSeconds;
                    else
                        timeOut = -TimeSpan.FromMinutes(5).TotalSeconds;
                }
                else
                {
                    timeOut = -TimeSpan.FromDays(2).TotalSeconds;
                }

                // When the device's receive link is up, the cutoff is measured from the clock the
                // device reported rather than from the local clock.
                if (_dataCache.SystemStatus.MqttDeviceRxOnline)
                    deviceTime = _dataCache.SystemStatus.DeviceTime;
            }

            // A MinValue device time yields a MinValue cutoff, which no receive time is earlier
            // than. This also avoids the out-of-range error that AddSeconds would raise on
            // MinValue.
            var timeOutTick = (deviceTime == DateTime.MinValue) ? DateTime.MinValue : deviceTime.AddSeconds(timeOut);
            // When the broker reports no connection, every status that was ever received counts as
            // overdue, whatever its age.
            bool isOffline = !_connectionBroker.IsConnected;
            ClearStatus(timeOutTick, isOffline);
            ReviewDeviceRTC();

            // Runs last on each tick, after stale groups are cleared and the clock check is done.
            DataParser.WatchDog(_dataCache);
        }

        private void ClearStatus(DateTime cutOffTime, bool IsOffline)
        {
            // The eleven groups checked here are the same ones that HasMissingStatus tests.
            if (OverdueStatus(_dataCache.SystemStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.SystemStatus.Clear();

            if (OverdueStatus(_dataCache.CellGroupStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.CellGroupStatus.Clear();

            if (OverdueStatus(_dataCache.ShuntStatus.CollectRxTime1, cutOffTime, IsOffline))
                _dataCache.ShuntStatus.Clear();

            if (OverdueStatus(_dataCache.ExpansionStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.ExpansionStatus.Clear();

            if (OverdueStatus(_dataCache.ControlCriticalStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.ControlCriticalStatus.Clear();

            if (OverdueStatus(_dataCache.ControlChargeStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.ControlChargeStatus.Clear();

            if (OverdueStatus(_dataCache.ControlDischargeStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.ControlDischargeStatus.Clear();

            if (OverdueStatus(_dataCache.ControlThermalStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.ControlThermalStatus.Clear();

            if (OverdueStatus(_dataCache.ControlRemoteStatus.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.ControlRemoteStatus.Clear();

            if (OverdueStatus(_dataCache.LiveCellStats.CollectRxTime, cutOffTime, IsOffline))
                _dataCache.LiveCellStats.Clear();

            if (OverdueStatus(_dataCache.CellNodeStatus.CollectRxTime1, cutOffTime, IsOffline))
                ClearCellNodeStatus();
        }

        private bool OverdueStatus(DateTime rxTime, DateTime cutOffTime, bool IsOffline)
        {
            // MinValue marks a status with no receive time, and such a status is never treated as
            // overdue.
            if (rxTime == DateTime.MinValue)
                return false;
            return IsOffline || rxTime < cutOffTime;
        }

        /// <summary>
        /// Instead of a Clear call, this zeroes each node's readings, flags the node as overdue,
        /// resets the group receive time so later ticks skip it, and notifies subscribers that the
        /// node list changed.
        /// </summary>
        private void ClearCellNodeStatus()
        {
            foreach (var item in _dataCache.CellNodes)
            {
                item.Status = NodeStatuses.None;
                item.IsOverdue = true;

                item.MinCellVolt = 0.00M;
                item.MaxCellVolt = 0.00M;
                item.MaxCellTemp = 0;
                item.BypassTemp = 0;
                item.BypassAmp = 0.00M;
                item.RawBypassPWM = 0;
            }
            _dataCache.CellNodeStatus.CollectRxTime1 = DateTime.MinValue;
            _dataCache.Subscriptions.OnCellNodeListChanged();
        }

        public void ClearStatus()
        {
            var deviceTime = _dataCache.SystemStatus.DeviceTime;
            // Passing offline as true makes every received status overdue, so the cutoff value
            // plays no part.
            ClearStatus(DateTime.MinValue.AddSeconds(1), true);
            // The device time read before the clear is written back, so it survives the clear.
            _dataCache.SystemStatus.DeviceTime = deviceTime;
        }

        public bool HasMissingStatus()
        {
            // True while any of the eleven groups has never been received.
            return _dataCache.SystemStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.CellGroupStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.ShuntStatus.CollectRxTime1 == DateTime.MinValue
                || _dataCache.ExpansionStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.ControlCriticalStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.ControlChargeStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.ControlDischargeStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.ControlThermalStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.ControlRemoteStatus.CollectRxTime == DateTime.MinValue
                || _dataCache.LiveCellStats.CollectRxTime == DateTime.MinValue
                || _dataCache.CellNodeStatus.CollectRxTime1 == DateTime.MinValue;
        }

        internal void ReviewDeviceRTC()
        {
            // The lock serializes overlapping calls, so two callers cannot both get past the
            // 15-minute throttle.
            lock (reviewDeviceRtcLock)
            {
                if (_watchMonToolkitSettings.DisableDeviceTimeUpdate)
                    return;

                if (_dataCache.TimeSyncSetup.DisableSyncToolkit)
                    return;

                // MQTT never syncs the clock. Serial and Wi-Fi need the connection flag, legacy
                // USB needs its own USB flag, and any other mode goes straight on.
                switch (_connectionBroker.TransportMode)
                {
                    case TransportModes.Serial:
                        if (!_stats.Connected)
                            return;
                        break;
                    case TransportModes.Wifi:
                        if (!_stats.Connected)
                            return;
                        break;
                    case TransportModes.UsbLegacy:
                        if (!_stats.UsbConnected)
                            return;
                        break;
                    case TransportModes.MQTT:
                        return;
                    default:
                        break;
                }


                if (DateTime.UtcNow.Subtract(rtcProcessTime).TotalMinutes < 15)
                    return;
                // The timestamp moves before the conditions below are checked, so even a check
                // that sends nothing waits another 15 minutes.
                rtcProcessTime = DateTime.UtcNow;

                // A sync is sent only when the last system status is within 30 s of local
                // time and the device clock differs by over 15 s. A never-received status counts
                // as far away, so it never triggers a sync.
                if (Math.Abs(DateTime.Now.Subtract(_dataCache.SystemStatus.CollectRxTime).TotalSeconds) <= 30)
                    if (Math.Abs(DateTime.Now.Subtract(_dataCache.SystemStatus.DeviceTime).TotalSeconds) > 15)
                        try
                        {
                            // Send failures are swallowed, and the next attempt can come only
                            // after another 15 minutes.
                            _senderProxy.Modify_SystemTimeSync();
                        }
                        catch (Exception)
                        {
                        }
            }
        }

        public void Dispose()
        {
            try
            {
                // The null check makes a second Dispose call do nothing.
                if (watchDogTmr != null)
                {
                    if (watchDogTmr.Enabled)
                        watchDogTmr.Stop();
                    watchDogTmr.Dispose();
                    watchDogTmr = null;
                }
            }
            catch { }
        }
    }
}
