// Stand-in for the BMS device (continued): with --hub it joins the hub's MQTT broker as a device does. It publishes the
// records it sends over UDP on BAT/<serial>/dat, its link state (retained, with the offline state as its will) on
// BAT/<serial>/d/link, takes command frames from BAT/<serial>/cmd and honours BAT/<serial>/poll/ping and poll/pause.
using System.Buffers;
using System.Text.Json;
using System.Threading;
using MQTTnet;

namespace DeviceStandIn;

public sealed partial class Device
{
    const ushort LiveDisplayWithToken = 0x3234, DeviceLink = 0x313F;

    IMqttClient _hub;
    DateTime _pausedUntil, _activeUntil;
    byte _pollToken;

    string Topic(string path) => $"BAT/{_options.Serial}/{path}";

    bool Paused => DateTime.UtcNow < _pausedUntil;

    /// <summary>The token of the MQTT command that started the active broadcast, while it runs; 0 otherwise.</summary>
    byte PollToken => DateTime.UtcNow < _activeUntil ? _pollToken : (byte)0;

    /// <summary>Connects to the hub's broker when --hub is given and the device is not connected (again after a loss).</summary>
    async Task JoinHubAsync(CancellationToken token)
    {
        if (_options.Hub == null || _hub?.IsConnected == true)
            return;
        if (_hub == null)
        {
            _hub = new MqttClientFactory().CreateMqttClient();
            _hub.ApplicationMessageReceivedAsync += e =>
            {
                OnHubMessage(e.ApplicationMessage.Topic, e.ApplicationMessage.Payload.ToArray());
                return Task.CompletedTask;
            };
        }
        try
        {
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(_options.Hub.Host, _options.Hub.Port)
                .WithClientId($"bat{_options.Serial}")
                .WithCleanSession()
                .WithWillTopic(Topic("d/link"))
                .WithWillPayload(MqttFrame(LinkFrame(false)))
                .WithWillRetain()
                .Build();
            await _hub.ConnectAsync(options, token);
            await _hub.SubscribeAsync(Topic("cmd"), cancellationToken: token);
            await _hub.SubscribeAsync(Topic("poll/#"), cancellationToken: token);
            await _hub.PublishBinaryAsync(Topic("d/link"), MqttFrame(LinkFrame(true)), retain: true, cancellationToken: token);
            Log($"joined the hub at {_options.Hub.Host}:{_options.Hub.Port} as {Topic("")}");
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            Log($"hub {_options.Hub.Host}:{_options.Hub.Port}: {e.Message}");
        }
    }

    void OnHubMessage(string topic, byte[] payload)
    {
        if (topic == Topic("cmd"))
        {
            try
            {
                Handle(payload, null);
            }
            catch (IndexOutOfRangeException)
            {
                Log($"<- hub: command of {payload.Length} bytes too short");
            }
        }
        else if (topic == Topic("poll/pause"))
        {
            // {"ClientUtc": "..."}: no periodic records until then (a time in the past resumes them)
            _pausedUntil = JsonDocument.Parse(payload).RootElement.GetProperty("ClientUtc").GetDateTime().ToUniversalTime();
            Log(Paused ? $"<- poll pause until {_pausedUntil:HH:mm:ss} UTC" : "<- poll resume");
        }
        else if (topic == Topic("poll/ping"))
        {
            Log("<- poll ping");
            _pausedUntil = DateTime.MinValue;
            Publish(Periodic());
        }
    }

    void Publish(IEnumerable<byte[]> frames)
    {
        if (_hub?.IsConnected != true)
            return;
        // Discovery is for the local network: on its own topic the device needs none.
        var payloads = frames.Where(f => U16(f, 1) != Disco).Select(MqttFrame).ToList();
        _ = Task.Run(async () =>
        {
            try
            {
                foreach (var payload in payloads)
                    await _hub.PublishBinaryAsync(Topic("dat"), payload);
            }
            catch (Exception e)
            {
                Log($"hub publish failed: {e.Message}");
            }
        });
    }

    /// <summary>The link state the app reads as the device being online ('1') or not.</summary>
    byte[] LinkFrame(bool online)
    {
        var f = NewFrame(DeviceLink, 9);
        f[8] = (byte)(online ? '1' : '0');
        return f;
    }

    /// <summary>
    /// A record in the MQTT data layout: the system and hub ID bytes (4-7) carry the send time, byte 3 the check byte that
    /// makes all bytes sum to 0. The live status goes in its 59-byte form, which adds the parameter ticks and the poll
    /// token (and flags the active broadcast while the token is set).
    /// </summary>
    byte[] MqttFrame(byte[] frame)
    {
        var f = (byte[])frame.Clone();
        if (U16(f, 1) == LiveDisplay)
        {
            var token = PollToken;
            f = f.Concat(new[] { f[56], token }).ToArray();
            Put16(f, 1, LiveDisplayWithToken);
            if (token != 0) f[10] |= 0x80;
        }
        Put32(f, 4, DeviceTime);
        f[3] = 0;
        f[3] = (byte)(256 - f.Sum(b => b) % 256);
        return f;
    }
}
