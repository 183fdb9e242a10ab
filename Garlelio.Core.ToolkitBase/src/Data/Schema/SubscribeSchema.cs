/*
 * Gathers plain change notifications for several lists and for event-log alerts and warnings into
 * one object, and each event has a matching On method that raises it. Raising is synchronous on
 * the calling thread and passes null for both sender and arguments. Any exception a handler throws
 * is swallowed.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class SubscribeSchema
    {
        public event EventHandler CellNodeListChanged;

        public void OnCellNodeListChanged()
        {
            try
            {
                // The null-conditional reads the delegate once, so an unsubscribe between the
                // check and the call cannot cause a null dereference. Handlers get null rather
                // than EventArgs.Empty, so one that reads its arguments must check for null. If
                // one handler throws, the handlers after it do not run and the exception is
                // discarded.
                this.CellNodeListChanged?.Invoke(null, null);
            }
            catch
            {
            }
        }

        public event EventHandler DiscoListChanged;

        public void OnDiscoListChanged()
        {
            try
            {
                // Same pattern as the other raisers; only the catch clause is written with an
                // explicit Exception type.
                this.DiscoListChanged?.Invoke(null, null);
            }
            catch (Exception) { }
        }

        public event EventHandler QuickSessionListChanged;

        public void OnQuickSessionListChanged()
        {
            try
            {
                this.QuickSessionListChanged?.Invoke(null, null);
            }
            catch
            {
            }
        }

        public event EventHandler DailySessionListChanged;

        public void OnDailySessionListChanged()
        {
            try
            {
                this.DailySessionListChanged?.Invoke(null, null);
            }
            catch
            {
            }
        }

        public event EventHandler EventLog_Alert;

        public void OnEventLog_Alert()
        {
            try
            {
                this.EventLog_Alert?.Invoke(null, null);
            }
            catch
            {
            }
        }

        public event EventHandler EventLog_Warning;

        public void OnEventLog_Warning()
        {
            try
            {
                this.EventLog_Warning?.Invoke(null, null);
            }
            catch
            {
            }
        }

        public event EventHandler WifiNearbyApListChanged;

        public void OnWifiNearbyApListChanged()
        {
            try
            {
                this.WifiNearbyApListChanged?.Invoke(null, null);
            }
            catch
            {
            }
        }

        public event EventHandler RxMsgTypePayloadListChanged;

        public void OnRxMsgTypePayloadListChanged()
        {
            try
            {
                this.RxMsgTypePayloadListChanged?.Invoke(null, null);
            }
            catch
            {
            }
        }
    }
}
