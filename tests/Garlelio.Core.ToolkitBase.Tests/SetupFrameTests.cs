/*
 * Drives SenderProxy01 with a fixed cache, connection header and settings, and captures every
 * packet it raises through SenderPacket so the tests can check the bytes. The constructor sets the
 * auth token in the cache before it builds the proxy, then subscribes the capture list. Each test
 * therefore starts with an empty list and token 0xBEEF. AssertFramed holds the header, token and
 * checksum checks that every frame test shares. The single tests add checks on payload offsets,
 * protocol mode and transport mode.
 */
using System.Text;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.Proxy;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Settings;
using Garlelio.Localization;

namespace Garlelio.Core.ToolkitBase.Tests;

// App->device frames built through SenderProxy01: SLIP '$' start, type, length, system ID,
// payload, the auth token and a last byte that makes the whole frame sum to zero.
public class SetupFrameTests
{
    private readonly DataCache _data = new();
    /// <summary>
    /// Every test expects system ID 4321 at offset 4; this header and the saved schemas both carry
    /// 4321.
    /// </summary>
    private readonly TestConnectionHeader _header = new() { SystemID = 4321 };
    private readonly WatchMonToolkitSettings _settings = new();
    private readonly List<byte[]> _sent = new();
    private readonly SenderProxy01 _proxy;

    public SetupFrameTests()
    {
        // Set before the proxy is built; every AssertFramed call expects this token at tokenAt.
        _data.SystemStatus.AuthToken = 0xBEEF;
        _proxy = new SenderProxy01(_data, _header, _settings);
        _proxy.SenderPacket += b => _sent.Add(b);
    }

    /// <summary>
    /// tokenAt is the offset of the two-byte token and depends on the frame size: 70 in a 73-byte
    /// setup save, 9 in a fetch. Multi-byte fields are read with BitConverter, so the host's byte
    /// order must match the frame's. f[3] must equal the whole length, so a frame longer than 255
    /// bytes cannot pass.
    /// </summary>
    private static void AssertFramed(byte[] f, MsgTypes type, ushort systemId, int tokenAt)
    {
        Assert.Equal(MsgHeader.StartSlip, f[0]);
        Assert.Equal((ushort)type, BitConverter.ToUInt16(f, 1));
        Assert.Equal(f.Length, f[3]);
        Assert.Equal(systemId, BitConverter.ToUInt16(f, 4));
        Assert.Equal(0xBEEF, BitConverter.ToUInt16(f, tokenAt));
        // The bytes must sum to zero modulo 256. For example, if the bytes before the last one sum
        // to 0x1F3 (243 modulo 256), the last byte must be 0x0D.
        Assert.Equal(0, f.Sum(b => b) % 256);
    }

    [Fact]
    public void System_setup_save_is_framed_with_token_and_checksum()
    {
        _proxy.Write(new SystemSetupSchema { SystemID = 4321, HubID = 77, SysName = "Garage", AllowTechAuthWifi = true, QuickSessionInterval = 600 });

        var f = Assert.Single(_sent);
        Assert.Equal(73, f.Length);
        AssertFramed(f, MsgTypes.CmdSave_SystemSetup, 4321, 70);
        Assert.Equal(77, BitConverter.ToUInt16(f, 12));
        Assert.Equal("Garage", Encoding.ASCII.GetString(f, 22, 6));
        // With AllowTechAuthWifi as the only flag turned on, the flags byte is expected to hold
        // just bit 1.
        Assert.Equal(0b10, f[62]);
        Assert.Equal(600u, BitConverter.ToUInt32(f, 64));
    }

    [Fact]
    public void System_setup_save_uses_the_older_layout_in_protocol_mode_V01()
    {
        // Only the header changes after construction, so the proxy reads ProxyTxMode when it
        // writes. The type becomes CmdSave_SystemSetup_02 while the token stays at offset 70.
        _header.ProxyTxMode = ProxyTxModes.V01;

        _proxy.Write(new SystemSetupSchema { SystemID = 4321 });

        AssertFramed(Assert.Single(_sent), MsgTypes.CmdSave_SystemSetup_02, 4321, 70);
    }

    [Fact]
    public void Scheduler_query_sends_a_fetch_for_each_scheduler_record()
    {
        _proxy.RequestInfo(CommandTypes.InfoSchedulerSetup);

        // One InfoSchedulerSetup request becomes two fetch frames, A then B, each with its request
        // type at byte 8 just before the token at 9.
        Assert.Equal(2, _sent.Count);
        foreach (var f in _sent)
            AssertFramed(f, MsgTypes.CmdTask_FetchInfo, 4321, 9);
        Assert.Equal(new[] { (byte)CmdRequestTypes.SchedulerASetupInfo, (byte)CmdRequestTypes.SchedulerBSetupInfo }, _sent.Select(f => f[8]));
    }

    [Fact]
    public void Wifi_access_point_list_is_only_fetched_over_serial()
    {
        _settings.TransportMode = TransportModes.Wifi;
        // Under Wifi the call throws a plain Exception carrying the localized USB-only message,
        // and no frame is raised before it throws.
        var ex = Assert.Throws<Exception>(() => _proxy.Fetch_ListWifiAP());
        Assert.Equal(AppResources.Lbl_MessageOnlyViaUsbConnection, ex.Message);
        Assert.Empty(_sent);

        _settings.TransportMode = TransportModes.Serial;
        _proxy.Fetch_ListWifiAP();
        Assert.Equal((byte)CmdRequestTypes.WifiNearbyList, Assert.Single(_sent)[8]);
    }
}
