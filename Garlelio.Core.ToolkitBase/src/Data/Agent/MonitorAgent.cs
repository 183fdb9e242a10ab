/*
 * Answers yes/no status questions about the monitored battery system, mostly by reading the shared
 * data cache and the supervisor model from the connection header. Two checks, sync-required and
 * cell monitor firmware update, are throttled: they recompute at most once per 30-second window
 * and otherwise return the result stored in a field. Between refreshes they ignore changes in the
 * cache. The other checks read current cache values on every call, and a few return fixed values.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

using System;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class MonitorAgent : IMonitorAgent
    {
        #region Ctor

        /// <summary>
        /// Stores the collaborators as given, without null checks, so a null cache fails only when
        /// a check first reads it.
        /// </summary>
        public MonitorAgent( IConnectionBroker broker, IDataCache data, IConnectionMsgHeader stats, ISenderProxy cmdTx )
        {
            _broker = broker;
            _data = data;
            _stats = stats;
            _cmdTx = cmdTx;
        }


        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;
        private readonly IConnectionMsgHeader _stats;
        private readonly ISenderProxy _cmdTx;
        #endregion Ctor


        #region Fields
        /// <summary>
        /// Null means no sync check has run yet, so the first call always recomputes.
        /// </summary>
        private DateTime? SyncTaskDateVerify = default;
        /// <summary>
        /// Holds the last computed sync result, which is returned unchanged until the 30-second
        /// window expires.
        /// </summary>
        private bool m_SyncTaskRequired;
        /// <summary>
        /// Being non-nullable, this starts at DateTime.MinValue, so the first firmware check always
        /// sees a huge elapsed time and recomputes.
        /// </summary>
        private DateTime CellmonFwUpdateReqdDateVerify = default;
        private bool m_CellmonFwUpdateReqd;
        internal const string exceptBusyMsg = "Coms Busy - Check battery data path, +12V is OFF, USB re-plug.";
        #endregion Fields


        #region Interface IMonitorAgent
        /// <summary>
        /// Forcing clears the timestamp, so this call recomputes at once. The new result is then
        /// cached for the next 30 seconds like any other.
        /// </summary>
        public bool HasSyncTaskRequired( bool IsForced )
        {
            if( IsForced )
                SyncTaskDateVerify = default;

            return HasSyncTaskRequired();
        }

        public bool HasSyncTaskRequired()
        {
            bool asrequired = false;
            // For example, with the last check at 10:00:00, a call at 10:00:20 returns the cached
            // value and a call at 10:00:31 recomputes. A gap of exactly 30 seconds does not
            // recompute. The timestamp moves before the scan, so a scan that throws still starts a
            // new window.
            if( !SyncTaskDateVerify.HasValue || DateTime.Now.Subtract( SyncTaskDateVerify.Value ).TotalSeconds > 30 )
            {
                SyncTaskDateVerify = DateTime.Now;
                asrequired = true;
            }

            if( asrequired )
            {
                var yes = false;

                var setup = _data.CellGroupSetup;

                // Only nodes that are current, have a collection time and have setup are compared.
                // The first such node that differs from the group setup in any of six settings
                // settles the answer as true.
                foreach( var node in _data.CellNodes )
                {
                    if( node.IsOverdue )
                        continue;

                    if( !node.CollectRxTime2.HasValue )
                        continue;

                    if( node.Status == NodeStatuses.MissingSetup )
                        continue;

                    if( node.BypassVoltLevel != setup.BypassVoltLevel )
                    {
                        yes = true;
                        break;
                    }

                    // A bypass current mismatch flags a re-sync like any other setting.
                    if( node.BypassAmpLimit != setup.BypassAmpLimit )
                    {
                        yes = true;
                        break;
                    }

                    if( node.BypassTempLimit != setup.BypassTempLimit )
                    {
                        yes = true;
                        break;
                    }

                    if( node.HiCellTemp != setup.HiCellTemp )
                    {
                        yes = true;
                        break;
                    }

                    if( node.LoCellVolt != setup.LoCellVolt )
                    {
                        yes = true;
                        break;
                    }

                    if( node.HiCellVolt != setup.HiCellVolt )
                    {
                        yes = true;
                        break;
                    }
                }

                // When no node differs, including when there are no nodes, a mismatch between the
                // group acknowledge count and the transmitted acknowledge count still requires a
                // sync.
                if( !yes )
                {
                    var dt = _data.CellGroupStatus;

                    yes = dt.RxOpStatus_GroupAck != dt.TxAckCount;
                }

                m_SyncTaskRequired = yes;
            }

            return m_SyncTaskRequired;
        }

        public bool HasWizardSetupRequired()
        {
            // Setup is required for as long as TimeUtils considers the recorded wizard time
            // undefined.
            return TimeUtils.UndefinedDate( _data.LifetimeMetrics.RecentTime_WizardSetup );
        }

        public bool HasBypassVerified()
        {
            // The stored test outcome is the starting answer, and the supervisor model may
            // override it below.
            bool verified = _data.LifetimeMetrics.BypassOutcome == BypassTestOutcomes.PassOk;

            switch( _stats.SupervisorFwModel )
            {
                case SupervisorModels.Watchmon4:
                case SupervisorModels.Watchmon4A:
                case SupervisorModels.Watchmon5:
                    verified = true;   // never Bypass tested
                    break;

                // On a Core supervisor the cell monitor type decides whether the stored outcome
                // stands.
                case SupervisorModels.WatchmonCore:
                    verified = HasBypassVerified_CellMonType( verified );
                    break;

                // Any other model keeps the stored outcome.
                default:
                    break;
            }

            return verified;
        }

        private bool HasBypassVerified_CellMonType( bool original )
        {
            var model = _data.CellGroupSetup.CellMonTypeID;
            // Only the two listed monitor types force true. Every other type returns the value
            // passed in.
            switch( model )
            {
                case CellMonTypes.BM2P_J3_07:
                case CellMonTypes.BM2PP_J4_06:
                    original = true;   // no Bypass activity on BM2 cells
                    break;

                default:
                    break;
            }
            return original;
        }

        public bool HasCellMonNetworkLinkFault()
        {
            bool active = false;

            // Only the listed supervisor models can report a link fault. An idle poller never
            // counts as a fault, because the poller must be in Normal mode while the acknowledge
            // counts differ.
            switch( _stats.SupervisorFwModel )
            {
                case SupervisorModels.Watchmon5:
                case SupervisorModels.Watchmon5Lite:
                case SupervisorModels.Watchmon3A:
                case SupervisorModels.Watchmon3R:
                case SupervisorModels.WatchmonCore:
                    var grp = _data.CellGroupStatus;
                    active = grp.PollerMode == CmuPollerModes.Normal && grp.RxOpStatus_GroupAck != grp.TxAckCount;
                    break;

                default:
                    active = false;
                    break;
            }

            return active;
        }

        public bool HasUMonHubDeviceOk()
        {
            return true;
        }

        public bool HasFileLoggingOn()
        {
            return false;
        }

        public bool HasUMonHubDeviceFault()
        {
            return false;
        }

        public bool HasUMonHubRxBusy()
        {
            return true;
        }

        public bool HasUMonHubRxIdle()
        {
            return _data.CellGroupStatus.PollerMode == CmuPollerModes.Idle;
        }

        public bool HasBmsHiTempAlert()
        {
            return _data.ControlCriticalStatus.hasCellsInTempHi;
        }

        public bool HasBmsHiVoltAlert()
        {
            return _data.ControlCriticalStatus.hasCellsInVoltHi;
        }

        public bool HasBmsLoVoltAlert()
        {
            return _data.ControlCriticalStatus.hasCellsInVoltLo;
        }

        public bool HasBmsModeComplete()
        {
            return _data.ControlChargeStatus.hasBypassComplete;
        }

        public bool HasBmsModeHiCharging()
        {
            // Uses the charge-side power rate only while the shunt reports charging.
            return _data.ShuntStatus.Status == ShuntStatuses.Charging && _data.ControlChargeStatus.PowerRateState == PlcPowerRates.Normal;
        }

        public bool HasBmsModeHiPower()
        {
            // The discharge-side rate is used whenever the shunt is not charging, so this check
            // and the charging check each look at one side of the same shunt status.
            return _data.ShuntStatus.Status != ShuntStatuses.Charging && _data.ControlDischargeStatus.PowerRateState == PlcPowerRates.Normal;
        }

        public bool HasBmsModeInFault()
        {
            // Uses the same idle-poller condition as HasUMonHubRxIdle.
            return _data.CellGroupStatus.PollerMode == CmuPollerModes.Idle;
        }

        public bool HasBmsModeLoPower()
        {
            // True if either the charge or the discharge side is power-limited.
            return _data.ControlChargeStatus.PowerRateState == PlcPowerRates.LimPower
                || _data.ControlDischargeStatus.PowerRateState == PlcPowerRates.LimPower;
        }

        public bool HasCellmonFwUpdateReqd()
        {
            bool asrequired = false;
            // Uses the same strict 30-second window as the sync check, but with no force option.
            if( DateTime.Now.Subtract( CellmonFwUpdateReqdDateVerify ).TotalSeconds > 30 )
            {
                CellmonFwUpdateReqdDateVerify = DateTime.Now;
                asrequired = true;
            }

            if( asrequired )
            {
                var yes = false;

                // An InvalidOperationException from the scan is swallowed. Because the loop stops
                // as soon as yes is set, yes is still false when it throws, so false is cached for
                // the next window.
                try
                {
                    var setup = _data.CellGroupSetup;
                    foreach( var data in _data.CellNodes )
                    {
                        // Nodes with no collection time or missing setup are skipped, so an empty
                        // or unreported network yields false.
                        if( !data.CollectRxTime2.HasValue )
                            continue;

                        if( data.Status == NodeStatuses.MissingSetup )
                            continue;

                        if( HasVersionUpdate( data.HwVersText ) )
                            yes = true;

                        if( yes )
                            break;
                    }
                }
                catch( System.InvalidOperationException )
                {

                }

                m_CellmonFwUpdateReqd = yes;
            }

            return m_CellmonFwUpdateReqd;
        }

        private bool HasVersionUpdate( string VersionText )
        {
            return false;
        }

        public bool HasSupervisorPowerViaUsb()
        {
            // A supply reading of exactly 0, or strictly between 4 and 6 volts, counts as USB
            // power. For example, 5.0 gives true, while 6.0 and 12.4 give false.
            return _data.SystemStatus.SupplyVolt == 0m || ( 4 < _data.SystemStatus.SupplyVolt && _data.SystemStatus.SupplyVolt < 6 );
        }

        public bool HasSupervisorAccLoVoltAlert()
        {
            return _data.ControlCriticalStatus.hasSupplyVoltLo;
        }

        public void VerifyBmsRxIdle()
        {

        }

        #endregion Interface IMonitorAgent
    }

}
