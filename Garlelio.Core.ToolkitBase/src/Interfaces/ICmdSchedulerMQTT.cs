/*
 * MQTT form of the scheduler contract. It has no Pause or Resume, but adds Acknowledge, a
 * read-only Enabled flag, a settable switch counter, a wakeup operating state and a DevicePing
 * handler.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface ICmdSchedulerMQTT {
    void Start();
    void Stop();
    bool HasRecentHeatbeat();

    void Acknowledge();

    bool Enabled { get; }

    int SwitchCounter { get; set; }

    MqttWakeupOpstate OperatingState { get; set; }
    /// <summary>
    /// DevicePing is a settable property, not an event, so assigning it replaces whatever handler
    /// it held.
    /// </summary>
    EventHandler DevicePing { get; set; }
}
