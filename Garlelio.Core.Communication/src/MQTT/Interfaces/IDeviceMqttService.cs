/*
 * Contract for a device MQTT link that renews or drops topic subscriptions, transmits bytes to a
 * command topic and runs a watchdog driven by a missing-status check.
 */
using Garlelio.Core.ToolkitBase.EventArgs;
using MQTTnet;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IDeviceMqttService
    {
        /// <summary>
        /// Device payloads are raised through this event.
        /// </summary>
        event EventHandler<DeviceResponseArgs> PayloadMessageReceived;
        Task RenewDeviceSubscriptions(List<string> topics);
        Task UnregisterDeviceSubscriptionsAsync(List<string> topics);
        Task TransmitAsync(string cmdTopic, byte[] buffer);
        Task Watchdog(Func<bool> hasMissingStatus);

        bool IsMasterWakeup { get; }
        bool IsConnected { get; }
    }
}
