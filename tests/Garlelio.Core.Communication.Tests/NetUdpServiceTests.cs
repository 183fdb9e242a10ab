/*
 * Tests NetUdpService over real loopback sockets: the service listens on AppPort and sends to the
 * configured device address on DevicePort. A UdpClient bound to DevicePort captures the
 * SLIP-encoded requests, and Send delivers raw device frames from a throwaway port. The ports are
 * fixed, and the assembly's CollectionBehavior attribute disables parallel runs, so the tests do
 * not compete for them.
 */
using System.Net;
using System.Net.Sockets;
using Garlelio.Core.Communication.Network;
using Garlelio.Core.Communication.Transport;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.Proxy;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings;

namespace Garlelio.Core.Communication.Tests;

public class NetUdpServiceTests : IDisposable
{
    private const int AppPort = 18542;
    private const int DevicePort = 18547;

    private readonly DataCache _data = new();
    private readonly WatchMonToolkitSettings _settings = new() { DeviceAddress = "127.0.0.1", TransportMode = TransportModes.Wifi };
    private readonly ConnectionStats _stats;
    private readonly SenderProxy01 _proxy;
    private readonly NetUdpService _service;

    public NetUdpServiceTests()
    {
        _stats = new ConnectionStats(_settings, _data);
        _proxy = new SenderProxy01(_data, _stats, _settings);
        _service = new NetUdpService(_data, new SlipProcessor(), _stats, _settings, _proxy);
    }

    public void Dispose() => _service.Dispose();

    private static async Task<byte[]> ReceiveAsync(UdpClient client)
    {
        var receive = client.ReceiveAsync();
        Assert.Same(receive, await Task.WhenAny(receive, Task.Delay(3000)));
        return receive.Result.Buffer;
    }

    /// <summary>
    /// Polls every 20 ms for up to 3 s, then asserts once more, so a condition that is still false
    /// at the end fails the test.
    /// </summary>
    private static void Until(Func<bool> condition)
    {
        var end = DateTime.UtcNow.AddSeconds(3);
        while (!condition() && DateTime.UtcNow < end) System.Threading.Thread.Sleep(20);
        Assert.True(condition());
    }

    private static void Send(byte[] frame)
    {
        using var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        device.Send(frame, frame.Length, new IPEndPoint(IPAddress.Loopback, AppPort));
    }

    [Fact]
    public async Task Request_goes_to_the_device_address_as_a_slip_frame()
    {
        // 0xC0DB puts both special bytes into the header, so both escapes must appear.
        _settings.SystemID = 0xC0DB;
        using var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, DevicePort));
        _service.Connect();

        _proxy.RequestInfo(CmdRequestTypes.SystemSetupInfo);

        var encoded = await ReceiveAsync(device);
        Assert.Equal(0xC0, encoded[^1]);
        Assert.DoesNotContain((byte)0xC0, encoded[..^1]);
        var frame = Frames.SlipDecode(encoded);
        // Each escaped byte grows from one byte to two, and the END byte is added, so two escapes
        // plus END make the encoded form 3 bytes longer.
        Assert.Equal(frame.Length + 2 + 1, encoded.Length);
        // Sent frames start with '$' rather than the ':' of device frames. They carry their full
        // length at offset 3 and a check byte that makes the sum 0 mod 256.
        Assert.Equal((byte)'$', frame[0]);
        Assert.Equal((ushort)MsgTypes.CmdTask_FetchInfo, BitConverter.ToUInt16(frame, 1));
        Assert.Equal(frame.Length, frame[3]);
        Assert.Equal(0xC0DB, BitConverter.ToUInt16(frame, 4));
        Assert.Equal((byte)CmdRequestTypes.SystemSetupInfo, frame[8]);
        Assert.Equal(0, frame.Sum(b => b) % 256);
    }

    [Fact]
    public void Discovery_lists_the_device_with_its_address_and_connects_the_selected_one()
    {
        _settings.SystemID = 0x0101;
        _service.Init();
        _service.Connect();

        var disco = Frames.Raw((ushort)MsgTypes.SystemDiscoInfo, 50, 0x0101);
        // Byte 16 is the minor and byte 17 the major firmware number, so 4 and 5 give "5.4".
        disco[16] = 4;
        disco[17] = 5;
        Send(disco);

        Until(() => _data.DiscoSystem.ToArray().Any(x => x.SystemID == 0x0101 && x.IpAddress == "127.0.0.1"));
        Assert.Equal("5.4", _stats.FirmwareVersion);
        // Discovering the system whose ID is selected in the settings also marks the link
        // connected.
        Assert.True(_stats.Connected);
    }

    [Fact]
    public void Live_status_of_the_selected_system_reaches_the_listener_and_others_do_not()
    {
        _settings.SystemID = 0x0202;
        var received = new List<MsgUpdateStatus>();
        // The handler and the test may run on different threads, so both lock the list.
        _service.MessageReceived = (status, live) => { lock (received) received.Add(status); };
        _service.Init();
        _service.Connect();

        Send(Frames.Raw((ushort)MsgTypes.StatusLiveDisplayInfo_03, 57, 0x0303));
        Send(Frames.Raw((ushort)MsgTypes.StatusLiveDisplayInfo_03, 57, 0x0202));

        Until(() => { lock (received) return received.Count > 0; });
        // The frame from another system is sent first. The extra 200 ms leaves time for any
        // further delivery before the exact list is compared.
        System.Threading.Thread.Sleep(200);
        lock (received) Assert.Equal(new[] { MsgUpdateStatus.StatusLiveDisplayInfo }, received);
        Assert.True(_stats.IsOpen);
    }
}
