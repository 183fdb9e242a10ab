using Garlelio.Core.Communication.MQTT;
using Garlelio.Core.Communication.Transport;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload.Proxy;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Settings;
using Garlelio.Core.ToolkitBase.Settings.Types;
using Mapster;
using MapsterMapper;
using System.Net;
using System.Net.Sockets;

namespace Garlelio.Managers.Tests;

/// <summary>
/// The hub stand-in on a free port of 127.0.0.1 and the app's MQTT service pointed at it, plus
/// the manager toolkit the app registers (Mapster mapper with ServiceMapper's configuration).
/// </summary>
public sealed class HubSession : IAsyncDisposable
{
    public HubStandIn.Hub Hub { get; } = new HubStandIn.Hub();
    public MqttService Mqtt { get; private set; }
    public ManagerToolkit Toolkit { get; private set; }

    public static async Task<HubSession> StartAsync(Action<HubStandIn.Hub> seed)
    {
        var session = new HubSession();
        seed(session.Hub);
        // Port 0 lets the OS pick a free port; the listener is stopped at once and only the port
        // number is kept for the hub.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        await session.Hub.StartAsync(port);

        var settings = new WatchMonToolkitSettings();
        settings.Mqtt.CustomList.Add(new MqttCustomItem
        {
            Server = "127.0.0.1",
            TkPort = (ushort)port,
            TkSecureMethod = MqttSecureMethods.Default,
            TkAutoClientID = true
        });
        // The same DataCache goes to the stats, the service and the sender proxy, and the stats
        // object also serves as the proxy's connection header.
        var data = new DataCache();
        var stats = new ConnectionStats(settings, data);
        session.Mqtt = new MqttService(settings, new MqttSetupTlsSource(), stats, data,
            new SenderProxy01(data, stats, settings), new MqttSetupManager(settings, null), null);

        // The Mapper and ServiceMapper share one TypeAdapterConfig, so the mapper uses the
        // mappings that ServiceMapper registers.
        var config = new TypeAdapterConfig();
        session.Toolkit = new ManagerToolkit(new Mapper(config), new SessionManager(), new Garlelio.Managers.Mappers.ServiceMapper(config));
        return session;
    }

    public async ValueTask DisposeAsync()
    {
        // The client is stopped and disposed before the hub stops.
        await Mqtt.StopAsync();
        Mqtt.Dispose();
        await Hub.StopAsync();
    }
}
