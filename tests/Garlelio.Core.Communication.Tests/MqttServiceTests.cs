/*
 * Runs an MQTTnet server on a free loopback port and points MqttService at it through a custom
 * server entry. The server's publish hook answers each publish on a Hub/C/ topic with a fixed team
 * list on the matching Hub/D/ topic, so TeamHubService can be tested end to end. The second test
 * sets the licensing object after construction; MqttService obtains that object through the small
 * service provider. The test then injects a licence reply whose values must end up in the
 * settings.
 */
using System.Buffers;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Garlelio.Core.Communication.MQTT;
using Garlelio.Core.Communication.MQTT.Hub;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.Communication.Transport;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.Data.Payload.Proxy;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.EventArgs;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings;
using Garlelio.Core.ToolkitBase.Settings.Types;
using MQTTnet;
using MQTTnet.Server;

namespace Garlelio.Core.Communication.Tests;

// An in-process MQTTnet broker on 127.0.0.1 that answers the team list request like the hub.
public class MqttServiceTests : IAsyncLifetime
{
    private readonly int _port;
    private readonly MqttServer _server;
    private readonly List<string> _requests = new();
    private readonly DataCache _data = new();
    private readonly WatchMonToolkitSettings _settings = new() { TransportMode = TransportModes.MQTT };
    private readonly ConnectionStats _stats;
    private readonly MqttSetupManager _setupManager;
    private IMqttLicensing _licensing;
    private readonly MqttService _mqtt;

    private sealed class Services(Func<object> licensing) : IServiceProvider
    {
        /// <summary>
        /// The licensing object is read from the function on each request, so a value assigned to
        /// _licensing after the service is built is still found. Any other service type gets null.
        /// </summary>
        public object GetService(Type serviceType) => serviceType == typeof(IMqttLicensing) ? licensing() : null;
    }

    public MqttServiceTests()
    {
        // Binding to port 0 lets the system pick a free port, which is read and then released so
        // the MQTT server can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var options = new MqttServerOptionsBuilder().WithDefaultEndpoint()
            .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(_port).Build();
        _server = new MqttServerFactory().CreateMqttServer(options);
        _server.InterceptingPublishAsync += async e =>
        {
            var topic = e.ApplicationMessage.Topic;
            // Only hub requests are recorded and answered; other publishes pass through unchanged.
            if (!topic.StartsWith("Hub/C/")) return;
            // The hook may run on another thread than the test, so the list is locked here and
            // wherever the test reads it.
            lock (_requests) _requests.Add(topic + " " + Encoding.UTF8.GetString(e.ApplicationMessage.Payload.ToArray()));
            // Substring(6) drops "Hub/C/", so a request on Hub/C/S1/team/lst is answered on
            // Hub/D/S1/team/lst.
            var reply = new MqttApplicationMessageBuilder().WithTopic("Hub/D/" + topic.Substring(6))
                .WithPayload("{\"Status\":200,\"Message\":\"ok\",\"Teams\":[{\"TeamName\":\"Alpha\",\"TeamId\":7}]}").Build();
            await _server.InjectApplicationMessage(new InjectedMqttApplicationMessage(reply));
        };

        _settings.Mqtt.CustomList.Add(new MqttCustomItem
        {
            Server = "127.0.0.1", TkPort = (ushort)_port, TkSecureMethod = MqttSecureMethods.Default, TkAutoClientID = true
        });
        _stats = new ConnectionStats(_settings, _data);
        _setupManager = new MqttSetupManager(_settings, new NoSaveSettingsManager());
        _mqtt = new MqttService(_settings, new MqttSetupTlsSource(), _stats, _data,
            new SenderProxy01(_data, _stats, _settings), _setupManager, new Services(() => _licensing));
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own port and server,
    /// started here before the test runs.
    /// </summary>
    public Task InitializeAsync() => _server.StartAsync();

    public async Task DisposeAsync()
    {
        _mqtt.Dispose();
        await _server.StopAsync();
        _server.Dispose();
    }

    /// <summary>
    /// Fails the test if the task has not finished within 5 s. Once that check passes, Result
    /// returns without blocking.
    /// </summary>
    private static async Task<T> Within<T>(Task<T> task)
    {
        Assert.Same(task, await Task.WhenAny(task, Task.Delay(5000)));
        return task.Result;
    }

    [Fact]
    public async Task Hub_request_is_published_and_its_reply_received()
    {
        var team = new TeamHubService(_mqtt);
        var reply = new TaskCompletionSource<HubResponseEventArgs>();
        team.HubMessageReceived += (_, e) => reply.TrySetResult(e);

        await team.GetTeamsAsync("S1", new TeamListRequest { UserId = "U1" });

        var e = await Within(reply.Task);
        Assert.Equal("Hub/D/S1/team/lst", e.Topic);
        var response = Assert.IsType<TeamListResponse>(e.Payload);
        Assert.Equal(200, response.Status);
        Assert.Equal("Alpha", response.Teams.Single().TeamName);
        lock (_requests) Assert.Contains(_requests, r => r.StartsWith("Hub/C/S1/team/lst ") && r.Contains("\"UserId\":\"U1\""));
        // This test never calls StartAsync, so the hub request itself must have left the
        // connection open.
        Assert.True(_mqtt.IsConnected);
        Assert.True(_stats.IsOpen);
    }

    [Fact]
    public async Task Licence_reply_on_the_device_topic_goes_to_licensing()
    {
        // TopicReply is what PublishEnquiry subscribes to (the hub writer is not needed here).
        _licensing = new MqttLicensing(_mqtt, _setupManager, null, _settings, new NoSaveSettingsManager(), _stats, _data)
        {
            TopicReply = "BAT/123/license"
        };
        var arrived = new TaskCompletionSource<bool>();
        _mqtt.ReceivePayloadHandle += e => { if (e.ApplicationMessage.Topic == "BAT/123/license") arrived.TrySetResult(true); };

        Assert.True(await _mqtt.StartAsync());
        await _mqtt.Client.SubscribeAsync("BAT/123/license");
        // Waits at most 100 × 50 ms = 5 s for the connection, then 300 ms more. An injected
        // message only reaches clients that are already subscribed to its topic.
        for (int i = 0; i < 100 && !_mqtt.IsConnected; i++) await Task.Delay(50);
        await Task.Delay(300);
        var licence = new MqttApplicationMessageBuilder().WithTopic("BAT/123/license")
            .WithPayload("{\"SerialNo\":123,\"Level\":2,\"Expiry\":\"2030-01-01T00:00:00Z\"}").Build();
        await _server.InjectApplicationMessage(new InjectedMqttApplicationMessage(licence));

        await Within(arrived.Task);
        Assert.Equal(2, _settings.LicensingLevel);
        Assert.Equal(2030, _settings.LicensingExpiryDate?.Year);
        Assert.NotNull(_settings.LicensingVerifyDate);
    }
}
