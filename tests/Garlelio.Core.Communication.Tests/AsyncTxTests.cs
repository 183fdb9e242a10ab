/*
 * Drives SystemSetupTx with a timer ticked by hand and a proxy whose frames are captured instead
 * of sent. After BeginSend, the first tick sends the save command and the second sends a fetch
 * request for the system setup record. Replies are fed in by parsing a read-back frame into the
 * shared DataCache, and a later tick compares that record with the wanted setup. A match raises
 * SavedOk and stops the timer; otherwise ErrorTimeout is raised after four save commands have gone
 * out.
 */
using Garlelio.Core.Communication.Broker.AsyncTx;
using Garlelio.Core.Communication.Transport;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.Proxy;
using Garlelio.Core.ToolkitBase.Data.Payload.RX;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Settings;

namespace Garlelio.Core.Communication.Tests;

public class AsyncTxTests
{
    private readonly DataCache _data = new();
    private readonly WatchMonToolkitSettings _settings = new() { SystemID = 0x0405, TransportMode = TransportModes.Wifi };
    private readonly ManualTimer _timer = new();
    private readonly List<byte[]> _sent = new();
    private readonly SystemSetupTx _tx;
    private bool _saved, _timedOut, _linkDown;

    public AsyncTxTests()
    {
        var stats = new ConnectionStats(_settings, _data);
        var proxy = new SenderProxy01(_data, stats, _settings);
        // Frames are recorded rather than sent. While _linkDown is set the handler throws, so the
        // exception reaches the tick that caused the send.
        proxy.SenderPacket += frame =>
        {
            if (_linkDown) throw new IOException("link down");
            _sent.Add(frame);
        };
        var broker = new ConnectionBroker(_settings, new NoSaveSettingsManager(), stats, null, null, null);
        _tx = new SystemSetupTx(_timer, proxy, broker, _data);
        _tx.SavedOk += (_, _) => _saved = true;
        _tx.ErrorTimeout += (_, _) => _timedOut = true;
    }

    // The device's system setup record (0x4A36) with the given name.
    private byte[] ReadBack(string name)
    {
        // Every read-back has the same fixed fields and system ID 0x0405, which matches the
        // settings, so only the name at offset 22 decides whether it matches the wanted setup.
        var frame = Frames.Raw((ushort)MsgTypes.SystemSetupInfo, 82, 0x0405);
        BitConverter.GetBytes((ushort)0x0405).CopyTo(frame, 10);
        System.Text.Encoding.ASCII.GetBytes(name).CopyTo(frame, 22);
        frame[77] = 1;
        BitConverter.GetBytes(900u).CopyTo(frame, 78);
        return frame;
    }

    private SystemSetupSchema Wanted()
    {
        // The wanted setup is copied from a parsed "Bank A" read-back, so a later "Bank A" reply
        // matches it field for field. The timeout test still times out although this record is
        // already in the cache, so a reply parsed after the request is needed.
        MsgSystemSetup.Parse(ReadBack("Bank A"), _data);
        var setup = new SystemSetupSchema();
        setup.Copy(_data.SystemSetup);
        return setup;
    }

    /// <summary>
    /// The message type is little-endian at offset 1 in the sent frames as well.
    /// </summary>
    private static ushort TypeOf(byte[] frame) => BitConverter.ToUInt16(frame, 1);

    [Fact]
    public void Save_ends_saved_when_the_read_back_record_matches()
    {
        _tx.BeginSend(Wanted());

        _timer.Fire(); // write
        _timer.Fire(); // ask for the read-back
        Assert.Equal((ushort)MsgTypes.CmdSave_SystemSetup, TypeOf(_sent[0]));
        Assert.Equal((ushort)MsgTypes.CmdTask_FetchInfo, TypeOf(_sent[1]));
        Assert.Equal((byte)CmdRequestTypes.SystemSetupInfo, _sent[1][8]);

        MsgSystemSetup.Parse(ReadBack("Bank A"), _data);
        _timer.Fire();

        Assert.True(_saved);
        Assert.False(_timedOut);
        Assert.False(_timer.Enabled);
    }

    [Fact]
    public void Save_times_out_when_no_matching_read_back_comes()
    {
        _tx.BeginSend(Wanted());

        for (int i = 0; i < 30 && _timer.Enabled; i++)
        {
            if (i == 5) MsgSystemSetup.Parse(ReadBack("Bank B"), _data); // a reply that differs
            _timer.Fire();
        }

        Assert.True(_timedOut);
        Assert.False(_saved);
        Assert.Equal(4, _sent.Count(f => TypeOf(f) == (ushort)MsgTypes.CmdSave_SystemSetup));
    }

    [Fact]
    public void A_tick_whose_write_throws_leaves_the_save_going_on_to_its_end()
    {
        _tx.BeginSend(Wanted());
        _linkDown = true;
        // ManualTimer raises Tick directly, so the exception thrown by the send handler comes out
        // of Fire.
        Assert.Throws<IOException>(() => _timer.Fire());
        _linkDown = false;

        for (int i = 0; i < 30 && _timer.Enabled; i++)
        {
            MsgSystemSetup.Parse(ReadBack("Bank A"), _data);
            _timer.Fire();
        }

        Assert.True(_saved);
    }
}
