/*
 * Implements IConnectionMsgHeader with plain auto-properties and empty methods. A test can set
 * SystemID and ProxyTxMode directly, and SenderProxy01 reads them back unchanged. The counters and
 * connection callbacks do nothing, so calls to them leave every property as the test set it.
 */
using System.Diagnostics;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Tests;

// Test double for the connection header the TX builders read the system ID and protocol mode from.
internal sealed class TestConnectionHeader : IConnectionMsgHeader
{
    public ushort AuthToken { get; set; }
    /// <summary>
    /// Connected, EnableRx and EnableTx start true, unlike the other flags, so a reader sees a
    /// connected link with both directions enabled and no setup needed.
    /// </summary>
    public bool Connected { get; set; } = true;
    public bool UsbConnected { get; set; }
    public DeviceStatus deviceStatus { get; set; }
    public bool EnableRx { get; set; } = true;
    public bool EnableTx { get; set; } = true;
    public bool FirmwareUpdateAvailable { get; set; }
    public string FirmwareVersion { get; set; } = "";
    public bool IsOpen { get; set; }
    /// <summary>
    /// Stays at the enum's default value unless a test sets it; SetupFrameTests switches it to V01
    /// to get the older setup layout.
    /// </summary>
    public ProxyTxModes ProxyTxMode { get; set; }
    public DateTime RxDate { get; set; }
    public ushort RxErrorTicks { get; set; }
    public ushort RxStatusTicks { get; set; }
    public ushort RxUnknownTicks { get; set; }
    public string SoftwareVersion { get; set; } = "";
    /// <summary>
    /// SetupFrameTests sets 4321 here, the value it expects at offset 4 of each frame.
    /// </summary>
    public ushort SystemID { get; set; }
    public TransportModes TransportMode { get; set; }
    public ushort TxCmdTicks { get; set; }
    public DateTime TxDate { get; set; }
    public SupervisorModels SupervisorFwModel { get; set; }
    public ushort SupervisorFwVersion { get; set; }
    /// <summary>
    /// Get-only and created once, so every reader gets the same Stopwatch; nothing here starts it.
    /// </summary>
    public Stopwatch ConnectStopWatch { get; } = new Stopwatch();
    public ulong RxTrafficLen { get; set; }
    public ulong TxTrafficLen { get; set; }
    /// <summary>
    /// Reset and the Increment_ methods are no-ops, so counters keep whatever value a test
    /// assigned.
    /// </summary>
    public void Reset() { }
    public void VerifyFwVersMatch(string discoFwVersText) { }
    public void Increment_TxCmd() { }
    public void Increment_TxTrafficLen(int payloadLength) { }
    public void Increment_RxUnknown() { }
    public void Increment_RxStatus() { }
    public void Increment_RxTrafficLen(int rxbytesLength) { }
    public void Increment_RxError() { }
    public void UpdateConnectError(string errorMessage) { }
    public void ConnectOk() { }
    public void Increment_Connecting() { }
}
