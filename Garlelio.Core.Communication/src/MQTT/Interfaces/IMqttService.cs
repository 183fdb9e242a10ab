/*
 * Contract for a disposable wrapper around a managed MQTT client. It starts, stops and disconnects
 * the client, publishes commands, deserialises JSON payloads and raises received messages through
 * ReceivePayloadHandle. It also exposes connection state and the poll token.
 */
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Interfaces;
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;
using System;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IMqttService : IDisposable
    {
        IManagedMqttClient Client { get; }
        MqttClientFactory Factory { get; }

        event Action<MqttApplicationMessageReceivedEventArgs> ReceivePayloadHandle;
        Task<bool> StartAsync();
        Task DisconnectAsync();

        T DeserializeJsonPayload<T>(byte[] source);

        void Watchdog();

        void cmdTx_Unregister();

        Task StopAsync();

        bool HasPollRxTokenChanged();
        void PublishCmd(byte[] originalCmd);

        /// <summary>
        /// Decodes received bytes against the data cache and reports each update through the
        /// callback, which takes the status, a time and the affected schema.
        /// </summary>
        void ProcessPayload(
            byte[] rxbytes,
            IDataCache data,
            Action<MsgUpdateStatus, DateTime, IDataSchema> action);

        bool DeviceRxOnline { get; set; }

        byte PollTxToken { get; }
        bool IsConnected { get; }
    }
}
