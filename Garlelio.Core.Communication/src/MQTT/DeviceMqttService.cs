/*
 * Sits between the shared MQTT service and device traffic. Incoming messages on data topics are
 * forwarded as DeviceResponseArgs, and outgoing command frames are rebuilt by PublishCmd before
 * being queued. It keeps a growing list of device topics that RenewDeviceSubscriptions
 * unsubscribes and then re-subscribes after restarting the service. Watchdog is meant to be called
 * repeatedly: it restarts a closed connection, renews subscriptions when the link has been up over
 * 70 s but status is missing, and keeps IsMasterWakeup in step with device reception and
 * heartbeats.
 */
using System.Buffers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using MQTTnet;

using MQTTnet.Protocol;
using MQTTnet.Extensions.ManagedClient;

using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.EventArgs;

using Garlelio.Core.Communication.MQTT.Interfaces;

namespace Garlelio.Core.Communication.MQTT;

public class DeviceMqttService : IDeviceMqttService
{
    private readonly IMqttService _mqttService;
    private readonly IConnectionMsgHeader _stats;
    private readonly ILiveDisplayStatusSchema _liveDisplayStatusSchema;
    private readonly IDataCache _data;

    /// <summary>
    /// Topics accumulate across renew calls without duplicates and are never removed. Watchdog
    /// reuses this list when it renews subscriptions.
    /// </summary>
    private List<string> _topics = new List<string>();

    public event EventHandler<DeviceResponseArgs> PayloadMessageReceived;
    public bool DetectOnlineLink { get => _data.SystemStatus.MqttDetectOnlineLink; set => _data.SystemStatus.MqttDetectOnlineLink = value; }
    public bool IsMasterWakeup { get; private set; }

    public DeviceMqttService(IMqttService mqttService, IConnectionMsgHeader stats, ILiveDisplayStatusSchema liveDisplayStatusSchema, IDataCache data)
    {
        _mqttService = mqttService;
        _stats = stats;
        _liveDisplayStatusSchema = liveDisplayStatusSchema;
        _data = data;
        // Hooked in the constructor, so messages are forwarded for as long as this instance lives.
        _mqttService.ReceivePayloadHandle += OnReceivePayloadHandle;
    }


    public bool IsConnected { get { return _mqttService.IsConnected; } }

    /// <summary>
    /// Method handling receiving publish messages.
    /// </summary>
    /// <param name="obj"></param>
    private void OnReceivePayloadHandle(MqttApplicationMessageReceivedEventArgs obj)
    {
        string t = obj.ApplicationMessage.Topic;

        // Only topics containing "/dat" or "/d/" are forwarded, and the event is raised with a
        // null sender. The payload is copied into a new array.
        if (t.Contains("/dat") || t.Contains("/d/"))
        {
            PayloadMessageReceived?.Invoke(null, new DeviceResponseArgs
            {
                Topic = t,
                Payload = obj.ApplicationMessage.Payload.ToArray(),
            });
        }
    }

    /// <summary>
    /// Passing null renews only the topics already known. If unsubscription throws, the client is
    /// stopped without reconnect, and registration below still runs and tries to start it again.
    /// </summary>
    public async Task RenewDeviceSubscriptions(List<string> topics)
    {
        try
        {
            if (topics != null)
            {
                foreach (var topic in topics)
                {
                    if (!_topics.Where(x => x == topic).Any())
                    {
                        _topics.Add(topic);
                    }
                }
            }

            await UnregisterDeviceSubscriptionsAsync(_topics);
        }
        catch (Exception) { await _mqttService.Client.StopAsync(doNotReconnect: true); }

        await RegisterDeviceSubscriptionsAsync(_topics);
    }


    private async Task RegisterDeviceSubscriptionsAsync(List<string> topics)
    {
        try
        {
            // Topics are subscribed only when StartAsync reports success. Any subscribe failure
            // stops the client without reconnect.
            if ((await _mqttService.StartAsync()))
            {
                foreach (var topic in topics)
                {
                    await _mqttService.Client.SubscribeAsync(topic, MqttQualityOfServiceLevel.AtMostOnce);
                }
            }
        }
        catch (Exception) { await _mqttService.Client.StopAsync(doNotReconnect: true); }
    }

    public async Task UnregisterDeviceSubscriptionsAsync(List<string> topics)
    {
        // Does nothing when the client is missing or not started.
        if (_mqttService.Client?.IsStarted == true)
        {
            foreach (var topic in topics)
            {
                await _mqttService.Client.UnsubscribeAsync(topic);
            }
        }
    }

    public async Task TransmitAsync(string cmdTopic, byte[] buffer)
    {
        if (_mqttService.Client?.IsStarted == true)
        {
            try
            {
                // An out-of-range buffer yields null, and then nothing is queued. All errors in
                // building or queueing are swallowed.
                byte[] cmdPayload = PublishCmd(buffer);
                if (cmdPayload != null)
                {
                    var requestMessage = new ManagedMqttApplicationMessage();
                    var msgBuilder = new MqttApplicationMessageBuilder()
                        .WithTopic(cmdTopic)
                        .WithPayload(cmdPayload)
                        .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce)
                        .WithRetainFlag(false)
                        .Build();

                    requestMessage.ApplicationMessage = msgBuilder;
                    await _mqttService.Client.EnqueueAsync(requestMessage);
                }
            }
            catch (Exception)
            {
            }
        }
    }



    /// <summary>
    /// Rebuilds a command frame of 12 to 200 bytes, returning null otherwise. The output length is
    /// the value in byte 3 minus 3. Byte 0 is forced to '#', byte 3 is rewritten with the new
    /// length, and byte 7 gets a random value from 1 to 249. Byte 6 becomes a checksum chosen so
    /// that all bytes sum to 0 modulo 256.
    /// </summary>
    public static byte[] PublishCmd(byte[] originalCmd)
    {
        if (originalCmd == null || originalCmd.Length < 12 || originalCmd.Length > 200)
        {
            return null;
        }

        // Example: if byte 3 holds 20, the first 17 bytes are copied and byte 3 is rewritten to
        // 17.
        int payloadLength = originalCmd[3] - 3;

        var random = new Random();
        byte[] cmdPayload = new byte[payloadLength];
        Array.Copy(originalCmd, 0, cmdPayload, 0, payloadLength);

        // Ref ICD section 2.2.4
        cmdPayload[0] = 0x23; // #
        cmdPayload[3] = (byte)payloadLength;
        // Zeroed before summing so the checksum byte does not count itself.
        cmdPayload[6] = 0x00;
        cmdPayload[7] = (byte)random.Next(1, 250);

        ulong ulSum = 0;
        for (int i = 0; i < payloadLength; i++)
        {
            ulSum += cmdPayload[i];
        }

        // Example: a sum of 0x3A5 gives 0xA5 modulo 0x100, so byte 6 = 0x5B, and the new total
        // 0x400 is 0 modulo 256. A sum already divisible by 256 gives 0x100, which casts to 0.
        cmdPayload[6] = (byte)(0x100 - ulSum % 0x100);

        return cmdPayload;
    }

    public async Task Watchdog(System.Func<bool> hasMissingStatus)
    {
        if (_stats.IsOpen)
        {
            // Time since the connection opened, compared with the 70 s threshold below.
            TimeSpan elapsed = _stats.ConnectStopWatch.Elapsed;

            if (DetectOnlineLink)
            {
                if (_mqttService.DeviceRxOnline)
                {
                    // Detect disconected device and renew the connection
                    if (elapsed.TotalSeconds > 70 && hasMissingStatus.Invoke())
                    {
                        await RenewDeviceSubscriptions(_topics);
                    }
                    else if (!_stats.Connected)
                    {
                        _stats.Connected = true;
                    }

                    // Becomes true once the device is receiving, a heartbeat arrived within one
                    // minute and no active broadcast is running. It stays true until device
                    // reception stops or the connection closes.
                    if (!IsMasterWakeup && HasRecentHeatbeat() && !_data.SystemStatus.MqttIsActiveBroadcast)
                    {
                        IsMasterWakeup = true;
                    }
                }
                else
                {
                    IsMasterWakeup = false;
                }
            }
            else
            {
                if (elapsed.TotalSeconds > 70 && hasMissingStatus.Invoke())
                {
                    await RenewDeviceSubscriptions(_topics);
                }
                else if (!_stats.Connected)
                {
                    _stats.Connected = true;
                }
            }
        }
        else // Connection is closed. Start it again.
        {
            // The flags are cleared before restarting, so after reconnect the online and master
            // state are built up again from scratch.
            DetectOnlineLink = false;
            _mqttService.DeviceRxOnline = false;
            IsMasterWakeup = false;
            _stats.Connected = false;
            await _mqttService.StartAsync();
        }
    }

    public bool HasRecentHeatbeat()
    {
        if (_liveDisplayStatusSchema.HeartbeatRxTime != null)
        {
            // Uses a one-minute window, shorter than the 120 s window in the scheduler. A missing
            // heartbeat time returns false.
            return DateTime.Now.Subtract((DateTime)_liveDisplayStatusSchema.HeartbeatRxTime).TotalMinutes < 1;
        }
        return false;
    }
}
