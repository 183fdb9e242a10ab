/*
 * Contract for choosing and holding a device connection. The ModifyConnection methods switch
 * transport (none, USB, legacy USB, Wifi by system ID, MQTT or web access), RefreshConnection and
 * Watchdog act on the current one, and the Save methods store the mode, system ID and serial. It
 * extends IDisposable, so its owner must dispose it.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface IConnectionBroker : IDisposable {

    bool IsOpen { get; }

    bool IsConnected { get; }
    bool UsbConnected { get; }
    TransportModes TransportMode { get; }

    ushort SystemID { get; }

    void ModifyConnectionNone();
    void ModifyConnectionUsb(string portName);

    void ModifyConnectionUsbLegacy(string portName);

    void ModifyConnectionWifi(ushort systemId);

    void ModifyConnectionMQTT();

    void RefreshConnection();
    bool SaveSystemID(ushort systemId);
    bool SaveSerialNo(uint serialNo);

    /// <summary>
    /// Watchdog receives a predicate it can call to learn whether status is missing, and when it
    /// calls it is up to the implementation.
    /// </summary>
    void Watchdog(Func<bool> hasMissingStatus);

    void SaveMode(TransportModes mode);

    /// <summary>
    /// forceLoad defaults to false, so a call without the argument takes the non-forced path.
    /// </summary>
    void ModifyConnectionWebAccess(bool forceLoad = false);
}
