/*
 * Holds a device's communications channel settings: a CAN bus mode and three 32-bit CAN bus
 * addresses, broadcast switches for CAN bus, Wi-Fi UDP, USB and MQTT, broadcast modes for Wi-Fi
 * and MQTT, a setup version number and a receive timestamp. Each setting except DisableRefresh is
 * written through SetField from SchemaNotify. Clear builds a default instance, passes it with this
 * one to the Copy extension, and then forces CollectRxTime back to DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema;

/// <summary>
/// Schema data use to store Communications Channels Settings Data for Devices.
/// </summary>
/// <seealso cref="ICommsChSetupSchema" />
public class CommsChSetupSchema : SchemaNotify, ICommsChSetupSchema, ISetupSchema
{
    /// <summary>
    /// Nothing in this class locks it; it is public for callers that coordinate access to an
    /// instance.
    /// </summary>
    public readonly object thisLock = new();

    #region Variable

    private CanbusModes _canbusMode;
    private UInt32 _canbusBaseAddr;
    private UInt32 _canbusRemoteAddr;
    private UInt32 _canbusGroupAddr;
    private bool _canbusTxBroadcast;
    private bool _wifiUdpTxBroadcast;
    private bool _usbTxBroadcast;
    private WifiBroadcastModes _wifiBroadcastMode;
    private bool _mqttTxBroadcast;
    private MqttBroadcastModes _mqttBroadcastMode;
    private UInt16 _setupVers;
    private DateTime _collectRxTime = DateTime.MinValue;

    #endregion Variable

    #region Properties

    /// <summary>
    /// A plain auto-property, so unlike the settings below it does not pass through SetField; a new
    /// instance starts it at false.
    /// </summary>
    public bool DisableRefresh { get; set; }

    public CanbusModes CanbusMode
    {
        set => SetField(ref _canbusMode, value);
        get => _canbusMode;
    }

    public UInt32 CanbusBaseAddr
    {
        set => SetField(ref _canbusBaseAddr, value);
        get => _canbusBaseAddr;
    }

    public UInt32 CanbusRemoteAddr
    {
        set => SetField(ref _canbusRemoteAddr, value);
        get => _canbusRemoteAddr;
    }

    public UInt32 CanbusGroupAddr
    {
        set => SetField(ref _canbusGroupAddr, value);
        get => _canbusGroupAddr;
    }

    public bool CanbusTxBroadcast
    {
        set => SetField(ref _canbusTxBroadcast, value);
        get => _canbusTxBroadcast;
    }

    public bool WifiUdpTxBroadcast
    {
        set => SetField(ref _wifiUdpTxBroadcast, value);
        get => _wifiUdpTxBroadcast;
    }

    public bool UsbTxBroadcast
    {
        set => SetField(ref _usbTxBroadcast, value);
        get => _usbTxBroadcast;
    }

    public WifiBroadcastModes WifiBroadcastMode
    {
        set => SetField(ref _wifiBroadcastMode, value);
        get => _wifiBroadcastMode;
    }

    public bool MqttTxBroadcast
    {
        set => SetField(ref _mqttTxBroadcast, value);
        get => _mqttTxBroadcast;
    }

    public MqttBroadcastModes MqttBroadcastMode
    {
        set => SetField(ref _mqttBroadcastMode, value);
        get => _mqttBroadcastMode;
    }

    public UInt16 SetupVers
    {
        set => SetField(ref _setupVers, value);
        get => _setupVers;
    }

    public DateTime CollectRxTime
    {
        set => SetField(ref _collectRxTime, value);
        get => _collectRxTime;
    }
    #endregion Properties

    #region Methods
    public void Clear()
    {
        // A new instance carries every default: false flags, zero addresses and SetupVers, enum
        // fields at their zero value, and a MinValue timestamp.
        var temp = new CommsChSetupSchema();
        // Copy is an extension method from Garlelio.Core.ToolkitBase.Extensions. What it transfers
        // and whether it notifies depend on that method.
        this.Copy(temp);
        // Set explicitly after Copy so the timestamp ends at MinValue whatever Copy does with it.
        CollectRxTime = DateTime.MinValue;
    }
    #endregion Methods
}
