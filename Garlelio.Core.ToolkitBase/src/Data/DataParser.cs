/*
 * Keeps the lists held by an IDataCache in step with incoming device data. Each Collect method
 * looks up an entry by key, and if none exists creates, adds and announces it, then returns it so
 * the caller can fill it in. Static events, raised with null sender and null args, tell listeners
 * a list changed, and any exception from a handler is swallowed. UpdatePayloadRxTimestamp records
 * per-message-ID arrival timing, WatchDog runs four pruning passes over the lists, and
 * HasDiffSetupVers compares stored setup versions with those the system status reports.
 */
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Garlelio.Core.ToolkitBase.Data;

public static class DataParser
{
    /// <summary>
    /// Returns the node with this NodeID, creating it if absent; a new node is inserted and the
    /// list re-sorted by NodeID, so CellNodes stays in ascending NodeID order and listeners are
    /// notified only when a node was added.
    /// </summary>
    public static CellNodeItem CollectCellNodeItem(this IDataCache data, ushort NodeID)
    {
        List<CellNodeItem> _list = data.CellNodes;
        CellNodeItem? Item = _list.Find(x => x.NodeID == NodeID);
        if (Item == null)
        {
            Item = new CellNodeItem();
            Item.NodeID = NodeID;
            _list.Add(Item);

            // A failed sort is ignored, so the new node stays in the list, just possibly out of
            // order.
            try
            {
                _list.Sort((x, y) => x.NodeID.CompareTo(y.NodeID));
            }
            catch (Exception)
            {
            }
            OnCellNodeListChanged();
        }
        return Item;
    }
    public static event EventHandler? CellNodeListChanged;
    /// <summary>
    /// Public, so other code can announce cell node changes it makes itself; handler exceptions are
    /// discarded.
    /// </summary>
    public static void OnCellNodeListChanged()
    {
        try
        {
            CellNodeListChanged?.Invoke(null, null);
        }
        catch { }
    }

    /// <summary>
    /// Drops every cell node whose NodeID lies outside the inclusive range
    /// EntireFirstNodeID..EntireLastNodeID; for example with range 1..16, nodes 1 and 16 stay and
    /// node 20 is removed.
    /// </summary>
    public static void ClearCellNodeOrphans(this IDataCache data)
    {
        // A CollectRxTime of MinValue means the cell group setup was never received, so the range
        // is unknown and nothing is removed.
        if (data.CellGroupSetup.CollectRxTime == DateTime.MinValue)
        { //no connection to BMM
            return;
        }


        // Starts with every node as a removal candidate, then strikes out each one in range; if
        // EntireFirstNodeID exceeds EntireLastNodeID the loop never runs and every node is
        // removed.
        List<CellNodeItem> removeThis = new List<CellNodeItem>();
        List<CellNodeItem> list = data.CellNodes;

        //Copy all items in CellNodes
        foreach (CellNodeItem item in list)
        {
            removeThis.Add(item);
        }

        //remove existing from removal list
        for (int ID = data.CellGroupSetup.EntireFirstNodeID; ID <= data.CellGroupSetup.EntireLastNodeID; ID++)
        {
            removeThis.RemoveAll(x => (uint)x.NodeID == ID);
        }

        if (removeThis.Count > 0)
        {
            foreach (CellNodeItem item in removeThis)
            {
                // Removal happens after the scan of the copy, so CellNodes is not changed while
                // being enumerated.
                list.Remove(item);
            }
            OnCellNodeListChanged();
        }
    }

    /// <summary>
    /// Unlike the other Collect methods, this raises DiscoListChanged on every call, whether the
    /// system was found or newly added.
    /// </summary>
    public static DiscoSystemSchema CollectDisco(this IDataCache data, ushort sysID)
    {
        DiscoSystemSchema? Item = data.DiscoSystem.Find(x => x.SystemID == sysID);
        if (Item == null)
        {
            Item = new DiscoSystemSchema();
            Item.SystemID = sysID;
            data.DiscoSystem.Add(Item);

            // Stamping CollectRxTime on creation gives the new entry 30 seconds before
            // PurgeOldDiscoSystems drops it; the placeholder name stays until a caller fills in
            // real values.
            lock (Item.thisLock)
            {
                Item.SysName = $"SYS{sysID} - Pending";
                Item.AssetCode = string.Empty;
                Item.CollectRxTime = DateTime.Now;
            }
        }
        OnDiscoListChanged();
        return Item;
    }
    public static event EventHandler? DiscoListChanged;
    private static void OnDiscoListChanged()
    {
        try
        {
            DiscoListChanged?.Invoke(null, null);
        }
        catch { }
    }



    /// <summary>
    /// Session entries are keyed by their exact DateTime, so two times differing by even one tick
    /// yield separate entries.
    /// </summary>
    public static QuickSessionHistorySchema CollectQuickSession(this IDataCache data, DateTime time)
    {
        QuickSessionHistorySchema? Item = data.QuickSessions.Find(x => x.Time == time);
        if (Item == null)
        {
            Item = new QuickSessionHistorySchema();
            Item.Time = time;
            data.QuickSessions.Add(Item);
            lock (Item.thisLock)
            {
                Item.CollectRxTime = DateTime.Now;
            }
            OnQuickSessionListChanged();
        }
        return Item;
    }
    public static event EventHandler? QuickSessionListChanged;
    private static void OnQuickSessionListChanged()
    {
        try
        {
            QuickSessionListChanged?.Invoke(null, null);
        }
        catch { }
    }

    /// <summary>
    /// Same find-or-create pattern as quick sessions, keyed by exact Time; daily sessions are not
    /// pruned by WatchDog.
    /// </summary>
    public static DailySessionHistorySchema CollectDailySession(this IDataCache data, DateTime time)
    {
        DailySessionHistorySchema? Item = data.DailySessions.Find(x => x.Time == time);
        if (Item == null)
        {
            Item = new DailySessionHistorySchema();
            Item.Time = time;
            data.DailySessions.Add(Item);

            lock (Item.thisLock)
            {
                Item.CollectRxTime = DateTime.Now;
            }
            OnDailySessionListChanged();
        }
        return Item;
    }
    public static event EventHandler? DailySessionListChanged;
    private static void OnDailySessionListChanged()
    {
        try
        {
            DailySessionListChanged?.Invoke(null, null);
        }
        catch { }
    }

    public static event EventHandler? EventLog_Alert;
    public static void OnEventLog_Alert()
    {
        try
        {
            EventLog_Alert?.Invoke(null, null);
        }
        catch { }
    }

    public static event EventHandler? EventLog_Warning;
    public static void OnEventLog_Warning()
    {
        try
        {
            EventLog_Warning?.Invoke(null, null);
        }
        catch { }
    }


    /// <summary>
    /// New access points are stamped with the current time, which WatchDog_WifiNearby uses to
    /// expire them after 120 seconds without an update.
    /// </summary>
    public static WifiNearbyApSchema CollectWifiNearbyAp(this IDataCache data, ushort ID)
    {
        WifiNearbyApSchema? Item = data.WifiNearbyAP.Find(x => x.ID == ID);
        if (Item == null)
        {
            Item = new WifiNearbyApSchema();
            Item.ID = ID;
            data.WifiNearbyAP.Add(Item);

            lock (Item.thisLock)
            {
                Item.CollectRxTime = DateTime.Now;
            }

            OnWifiNearbyApListChanged();
        }
        return Item;
    }
    public static event EventHandler? WifiNearbyApListChanged;
    private static void OnWifiNearbyApListChanged()
    {
        try
        {
            WifiNearbyApListChanged?.Invoke(null, null);
        }
        catch { }
    }

    /// <summary>
    /// Uses the local receive time as the device sent time when the message carries none.
    /// </summary>
    public static void UpdatePayloadRxTimestamp(this IDataCache data, ushort MsgID)
    {
        UpdatePayloadRxTimestamp(data,
                                 MsgID,
                                 DateTime.Now);
    }
    /// <summary>
    /// Marks the message ID as received and measures the gap since the previous receipt; for
    /// example a prior receipt 2500 ms ago sets Interval to 2500.
    /// </summary>
    public static void UpdatePayloadRxTimestamp(this IDataCache data, ushort MsgID, DateTime deviceSentTime)
    {
        RxMsgTypePayloadItemSchema Item = CollectPayloadRxItem(data, MsgID);
        lock (Item.thisLock)
        {
            Item.Acknowledged = true;
            Item.DeviceSentTime = deviceSentTime;
            // A gap of 600000 ms or more leaves the previous Interval unchanged, while a first
            // receipt (CollectRxTime still MinValue) sets it to 0.
            if (Item.CollectRxTime != DateTime.MinValue)
            {
                double diff = DateTime.Now.Subtract(Item.CollectRxTime).TotalMilliseconds;
                if (diff < 600000) //10 minute.
                {
                    Item.Interval = (int)diff;
                }
            }
            else
            {
                Item.Interval = 0;
            }
            Item.CollectRxTime = DateTime.Now;
            Item.Ticks++;
            // Ticks wraps back to 1 after passing 10000, so it counts receipts within 1..10000
            // rather than growing without bound.
            if (Item.Ticks > 10000)
            {
                Item.Ticks = 1;
            }
        }
    }

    /// <summary>
    /// Finds or creates the per-message-ID record; a new record takes its MsgType from the ID by
    /// cast and its display Name from that type's description.
    /// </summary>
    public static RxMsgTypePayloadItemSchema CollectPayloadRxItem(this IDataCache data, ushort MsgID)
    {

        RxMsgTypePayloadItemSchema? Item = data.RxMsgTypePayloads.Find(x => x.MsgID == MsgID);
        if (Item == null)
        {
            Item = new RxMsgTypePayloadItemSchema();
            Item.MsgID = MsgID;

            try
            {
                Item.MsgType = (MsgTypes)MsgID;
            }
            catch (Exception)
            {
                Item.MsgType = MsgTypes.Unknown;
            }

            Item.Name = Item.MsgType.GetDescription();

            data.RxMsgTypePayloads.Add(Item);
            OnRxMsgTypePayloadListChanged();
        }
        return Item;
    }
    public static event EventHandler? RxMsgTypePayloadListChanged;
    private static void OnRxMsgTypePayloadListChanged()
    {
        try
        {
            RxMsgTypePayloadListChanged?.Invoke(null, null);
        }
        catch { }
    }

    /// <summary>
    /// Runs the four pruning passes in turn; daily sessions and received payload records are left
    /// untouched.
    /// </summary>
    public static void WatchDog(this IDataCache data)
    {
        ClearCellNodeOrphans(data);
        PurgeOldDiscoSystems(data);
        PurgeOldQuickSessions(data);
        WatchDog_WifiNearby(data);
    }

    /// <summary>
    /// Removes disco systems not refreshed for over 30 seconds, collecting them first so the list
    /// is not modified during the scan, and notifies only if something was removed.
    /// </summary>
    public static void PurgeOldDiscoSystems(this IDataCache data)
    {
        List<DiscoSystemSchema> removeThis = new List<DiscoSystemSchema>();
        List<DiscoSystemSchema> list = data.DiscoSystem;

        foreach (DiscoSystemSchema item in list)
        {
            if (DateTime.Now.Subtract(item.CollectRxTime).TotalSeconds > 30)
            {
                removeThis.Add(item);
            }
        }

        if (removeThis.Count > 0)
        {
            foreach (DiscoSystemSchema item in removeThis)
            {
                list.Remove(item);
            }
            OnDiscoListChanged();
        }
    }

    /// <summary>
    /// Prunes only once the list exceeds 1000 entries, then drops sessions whose Time is more than
    /// 1.5 days old; with 1200 entries where 300 are older, 900 remain.
    /// </summary>
    private static void PurgeOldQuickSessions(this IDataCache data)
    {
        List<QuickSessionHistorySchema> list = data.QuickSessions;
        if (list.Count > 1000)
        {
            // Age is judged by the session's own Time, not by when it was received.
            DateTime limit = DateTime.Now.AddDays(-1.5);
            List<QuickSessionHistorySchema> removeThis = new List<QuickSessionHistorySchema>();

            foreach (QuickSessionHistorySchema item in list)
            {
                if (item.Time < limit)
                {
                    removeThis.Add(item);
                }
            }

            if (removeThis.Count > 0)
            {
                foreach (QuickSessionHistorySchema item in removeThis)
                {
                    list.Remove(item);
                }
                OnQuickSessionListChanged();
            }
        }
    }

    /// <summary>
    /// Drops access points unseen for more than 120 seconds; no list-changed event is raised for
    /// these removals.
    /// </summary>
    public static void WatchDog_WifiNearby(this IDataCache data)
    {
        List<WifiNearbyApSchema> removeThis = new List<WifiNearbyApSchema>();
        List<WifiNearbyApSchema> list = data.WifiNearbyAP;

        foreach (WifiNearbyApSchema item in list)
        {
            if (DateTime.Now.Subtract(item.CollectRxTime).TotalSeconds > 120)
            {
                removeThis.Add(item);
            }
        }

        if (removeThis.Count > 0)
        {
            foreach (WifiNearbyApSchema item in removeThis)
            {
                list.Remove(item);
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any of the ten setup areas holds a version different from the one
    /// the system status reports, false only when all ten match.
    /// </summary>
    public static bool HasDiffSetupVers(this IDataCache data)
    {
        bool result = false;
        if (data.SystemSetup.SetupVers != data.SystemStatus.SetupVersSystem ||
            data.CellGroupSetup.SetupVers != data.SystemStatus.SetupVersCellGroup ||
            data.ShuntSetup.SetupVers != data.SystemStatus.SetupVersShunt ||
            data.ExpansionSetup.SetupVers != data.SystemStatus.SetupVersExpansion ||
            data.CommsChSetup.SetupVers != data.SystemStatus.SetupVersCommsCh ||
            data.ControlCriticalSetup.SetupVers != data.SystemStatus.SetupVersCritical ||
            data.ControlChargeSetup.SetupVers != data.SystemStatus.SetupVersCharge ||
            data.ControlDischargeSetup.SetupVers != data.SystemStatus.SetupVersDischarge ||
            data.ControlThermalSetup.SetupVers != data.SystemStatus.SetupVersThermal ||
            data.ControlRemoteSetup.SetupVers != data.SystemStatus.SetupVersRemote
            )
        {
            result = true;
        }
        return result;
    }
}
