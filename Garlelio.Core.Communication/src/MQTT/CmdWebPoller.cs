/*
 * Publishes small JSON control messages over MQTT for the device whose serial number is in
 * settings. Pause and Resume both go through CmdPause, which sends a UTC timestamp to the topic
 * BAT/{serial}/poll/pause. Ping sends the current user and the current UTC time to
 * BAT/{serial}/poll/ping, then also pings the web hub when the broker is in WebAccess mode. Every
 * send is skipped when the client is not connected or the serial number is 0, and send errors are
 * swallowed.
 */
using System;
using System.Text;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System.Threading.Tasks;
using MQTTnet;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.Communication.MQTT.Interfaces;

namespace Garlelio.Core.Communication.MQTT;


public class CmdWebPoller : ICmdWebPoller
{
    private readonly IMqttService _mqttService;
    private readonly IWatchMonToolkitSettings _settings;
    private readonly IConnectionBroker _broker;
    private readonly IDataCache _dataCache;
    private readonly IHubTxWriter _hubTxWriter;


    public CmdWebPoller(IMqttService mqttService, IConnectionBroker broker, IDataCache dataCache, IHubTxWriter hubTxWriter, IWatchMonToolkitSettings settings)
    {
        _mqttService = mqttService;
        _settings = settings;
        _broker = broker;
        _dataCache = dataCache;
        _hubTxWriter = hubTxWriter;
    }


    /// <summary>
    /// Method to Pause/Resume polling for MQTT
    /// </summary>
    public void Pause()
    {
        // Sends a timestamp five minutes ahead of the current UTC time.
        CmdPause(new TimeSpan(0, 5, 0));
    }

    public void Resume()
    {
        // Sends a timestamp one minute in the past (a negative TimeSpan), which is how a resume is
        // signalled through the same pause topic.
        CmdPause(new TimeSpan(0, -1, 0));
    }

    public void CmdPause(TimeSpan timeSpan)
    {
        if (!_mqttService.Client.IsConnected || _settings.SerialNo == 0)
        {
            return;
        }

        DateTime timestamp = DateTime.UtcNow.Add(timeSpan);
        StringBuilder sb = new StringBuilder();
        // Builds { "ClientUtc": "yyyy-MM-ddTHH:mm:ssZ" } by hand from the adjusted UTC time, with
        // seconds precision.
        sb.Append("{ \"ClientUtc\": \"");
        sb.AppendFormat("{0:yyyy}-{0:MM}-{0:dd}", timestamp);
        sb.AppendFormat("T{0:HH}:{0:mm}:{0:ss}Z", timestamp);
        sb.Append("\" }");

        try
        {
            string pollTopic = string.Format("BAT/{0}/poll/pause", _settings.SerialNo);
            var message = new MqttApplicationMessageBuilder()
                .WithTopic(pollTopic)
                .WithPayload(sb.ToString())
                .WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce)
                .WithRetainFlag(false)
                .Build();

            // The enqueue task is not awaited here, so the catch only sees exceptions thrown
            // before the task is returned.
            _mqttService.Client.EnqueueAsync(message);
        }
        catch (Exception) { }
    }


    public async Task Ping()
    {
        if (!_mqttService.Client.IsConnected || _settings.SerialNo == 0)
        {
            return;
        }

        DateTime timestamp = DateTime.UtcNow;
        StringBuilder sb = new StringBuilder();

        sb.Append("{ \"UserId\": \"");
        // The user value is written through its string form between quotes, followed by a comma
        // before the ClientUtc field.
        sb.AppendFormat("{0}\", ", _dataCache.CurrentUser);

        sb.Append(" \"ClientUtc\": \"");
        sb.AppendFormat("{0:yyyy}-{0:MM}-{0:dd}", timestamp);
        sb.AppendFormat("T{0:HH}:{0:mm}:{0:ss}Z", timestamp);
        sb.Append("\" }");

        try
        {
            string pollTopic = string.Format("BAT/{0}/poll/ping", _settings.SerialNo);
            var message = new MqttApplicationMessageBuilder()
                .WithTopic(pollTopic)
                .WithPayload(sb.ToString())
                .WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce)
                .WithRetainFlag(false)
                .Build();

            await _mqttService.Client.EnqueueAsync(message);
        }
        catch (Exception) { }

        // A separate try block, so the hub ping is still attempted when the MQTT enqueue fails.
        try
        {
            if (_broker.TransportMode == TransportModes.WebAccess)
            {
                await _hubTxWriter.WritePing();
            }
        }
        catch (Exception) { }
    }
}
