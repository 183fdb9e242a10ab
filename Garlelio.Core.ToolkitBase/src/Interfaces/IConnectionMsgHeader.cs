/*
 * Connection bookkeeping: connected and open flags, auth token and system ID, last receive and
 * transmit dates, tick and traffic counters changed through the Increment methods, firmware and
 * software versions, the supervisor model, and a stopwatch for connect timing.
 */
using System.Diagnostics;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface IConnectionMsgHeader {
    ushort AuthToken { get; }
    bool Connected { get; set; }
    bool UsbConnected { get; }
    DeviceStatus deviceStatus { get; set; }
    bool EnableRx { get; }
    bool EnableTx { get; }
    bool FirmwareUpdateAvailable { get; }
    string FirmwareVersion { get; }
    bool IsOpen { get; set; }
    ProxyTxModes ProxyTxMode { get; }
    DateTime RxDate { get; }
    /// <summary>
    /// Tick counters are ushort, holding at most 65535, while the traffic totals are ulong.
    /// </summary>
    ushort RxErrorTicks { get; }
    ushort RxStatusTicks { get; }
    ushort RxUnknownTicks { get; }
    string SoftwareVersion { get; }
    ushort SystemID { get; }
    TransportModes TransportMode { get; }
    ushort TxCmdTicks { get; }
    DateTime TxDate { get; }
    void Reset();
    void VerifyFwVersMatch(string discoFwVersText);
    void Increment_TxCmd();
    /// <summary>
    /// Takes an int byte count that is added toward TxTrafficLen, a 64-bit total.
    /// Increment_RxTrafficLen does the same for RxTrafficLen.
    /// </summary>
    void Increment_TxTrafficLen(int payloadLength);
    void Increment_RxUnknown();
    void Increment_RxStatus();
    void Increment_RxTrafficLen(int rxbytesLength);
    void Increment_RxError();
    void UpdateConnectError(string errorMessage);
    void ConnectOk();
    void Increment_Connecting();

    SupervisorModels SupervisorFwModel { get; }

    ushort SupervisorFwVersion { get; }
    Stopwatch ConnectStopWatch { get; }
    ulong RxTrafficLen { get; }
    ulong TxTrafficLen { get; }
}
