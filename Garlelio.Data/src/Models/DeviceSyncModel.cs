/*
 * Turns the cell group setup and status held in a data cache into string properties that raise
 * change notifications, and derives a status line from the poller mode. Map reads CellGroupSetup
 * and CellGroupStatus from the cache and formats each counter and node ID with ToString. It also
 * describes the poller mode through EnumHelper. When the mode is neither Idle nor Normal, Map
 * compares three receive-side values with those saved on the previous call to choose between
 * "Running" and "Timeout", then saves the current ones. The status text therefore depends on Map
 * being called repeatedly, with each call judged against the one before.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Data.Models;

public class DeviceSyncModel : ReactiveObject
{
    private string _txAckCount = string.Empty;
    private string _txOpStatus_NodeID = string.Empty;
    private string _txOpStatus_USN = string.Empty;
    private string _txOpParam_NodeID = string.Empty;
    private string _rxOpStatus_GroupAck = string.Empty;
    private string _rxOpStatus_NodeID = string.Empty;
    private string _rxOpStatus_USN = string.Empty;
    private string _rxOpParam_NodeID = string.Empty;
    private string _firstNodeID = string.Empty;
    private string _lastNodeID = string.Empty;
    private string _pollerMode = string.Empty;
    private string _statusText = string.Empty;

    /// <summary>
    /// Receive-side values from the previous Map call. They start at 0, so a first call in a
    /// running mode reads "Running" if any of the three is nonzero and "Timeout" if all are zero.
    /// </summary>
    private ushort prev_RxOpParam_NodeID;
    private ushort prev_RxOpStatus_NodeID;
    private ushort prev_RxOpStatus_USN;

    public DeviceSyncModel()
    {
    }

    public string TxAckCount { get => _txAckCount; set => this.RaiseAndSetIfChanged(ref _txAckCount, value); }
    public string TxOpStatus_NodeID { get => _txOpStatus_NodeID; set => this.RaiseAndSetIfChanged(ref _txOpStatus_NodeID, value); }
    public string TxOpStatus_USN { get => _txOpStatus_USN; set => this.RaiseAndSetIfChanged(ref _txOpStatus_USN, value); }
    public string TxOpParam_NodeID { get => _txOpParam_NodeID; set => this.RaiseAndSetIfChanged(ref _txOpParam_NodeID, value); }
    public string RxOpStatus_GroupAck { get => _rxOpStatus_GroupAck; set => this.RaiseAndSetIfChanged(ref _rxOpStatus_GroupAck, value); }
    public string RxOpStatus_NodeID { get => _rxOpStatus_NodeID; set => this.RaiseAndSetIfChanged(ref _rxOpStatus_NodeID, value); }
    public string RxOpStatus_USN { get => _rxOpStatus_USN; set => this.RaiseAndSetIfChanged(ref _rxOpStatus_USN, value); }
    public string RxOpParam_NodeID { get => _rxOpParam_NodeID; set => this.RaiseAndSetIfChanged(ref _rxOpParam_NodeID, value); }
    public string FirstNodeID { get => _firstNodeID; set => this.RaiseAndSetIfChanged(ref _firstNodeID, value); }
    public string LastNodeID { get => _lastNodeID; set => this.RaiseAndSetIfChanged(ref _lastNodeID, value); }
    public string PollerMode { get => _pollerMode; set => this.RaiseAndSetIfChanged(ref _pollerMode, value); }
    public string StatusText { get => _statusText; set => this.RaiseAndSetIfChanged(ref _statusText, value); }

    /// <summary>
    /// Mapping status values to display strings and fields
    /// </summary>
    /// <param name="dataCache"></param>
    public void Map(IDataCache dataCache)
    {
        var groupSetup = dataCache.CellGroupSetup;
        var groupStatus = dataCache.CellGroupStatus;

        TxAckCount = groupStatus.TxAckCount.ToString();
        TxOpStatus_NodeID = groupStatus.TxOpStatus_NodeID.ToString();
        TxOpStatus_USN = groupStatus.TxOpStatus_USN.ToString();
        TxOpParam_NodeID = groupStatus.TxOpParam_NodeID.ToString();
        RxOpStatus_GroupAck = groupStatus.RxOpStatus_GroupAck.ToString();
        RxOpStatus_NodeID = groupStatus.RxOpStatus_NodeID.ToString();
        RxOpStatus_USN = groupStatus.RxOpStatus_USN.ToString();
        RxOpParam_NodeID = groupStatus.RxOpParam_NodeID.ToString();

        FirstNodeID = groupSetup.FirstNodeID.ToString();
        LastNodeID = groupSetup.LastNodeID.ToString();
        // Shows the enum's description text from EnumHelper rather than its raw member name.
        PollerMode = EnumHelper.GetDescription(groupStatus.PollerMode);

        // Idle and Normal get fixed text without looking at the receive values.
        if (groupStatus.PollerMode == CmuPollerModes.Idle)
        {
            StatusText = "Idle, restart Device-Sync";
        }
        else if (groupStatus.PollerMode == CmuPollerModes.Normal)
        {
            StatusText = "Ready to start";
        }
        else
        {
            // In any other mode, a change in any of the three receive values since the last call
            // counts as progress. For example, RxOpStatus_USN going from 5 to 6 gives "Running",
            // while identical values on two successive calls give "Timeout".
            if (prev_RxOpParam_NodeID != groupStatus.RxOpParam_NodeID || prev_RxOpStatus_NodeID != groupStatus.RxOpStatus_NodeID || prev_RxOpStatus_USN != groupStatus.RxOpStatus_USN)
            {
                StatusText = "Running";
            }
            else
            {
                StatusText = "Timeout";
            }
        }

        // The snapshot is updated in every mode, including Idle and Normal, so the first check
        // after leaving those modes compares against values read while in them.
        prev_RxOpParam_NodeID = groupStatus.RxOpParam_NodeID;
        prev_RxOpStatus_NodeID = groupStatus.RxOpStatus_NodeID;
        prev_RxOpStatus_USN = groupStatus.RxOpStatus_USN;
    }
}
