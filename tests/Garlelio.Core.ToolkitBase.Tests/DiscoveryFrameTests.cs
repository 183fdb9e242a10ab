/*
 * Builds 50-byte discovery frames and runs them through MsgTypeHelper.Convert and
 * MsgSystemDisco.ParseDisco. A repeated system ID updates and returns the existing entry instead
 * of adding a new one. New IDs are appended in arrival order, and a frame one byte short throws
 * before anything is cached.
 */
using System.Text;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.RX;

namespace Garlelio.Core.ToolkitBase.Tests;

// The discovery broadcast (0x5732) as the UDP service handles it before any system is chosen:
// each system ID becomes one DiscoSystem entry in the cache.
public class DiscoveryFrameTests
{
    private static byte[] DiscoFrame(ushort systemId, string sysCode, byte fwMinor)
    {
        var f = Frames.Raw(0x5732, 50, systemId);
        Frames.Put(f, 6, (ushort)77);                   // hub ID
        Encoding.ASCII.GetBytes(sysCode).CopyTo(f, 8);  // 8 bytes, NUL padded
        f[16] = fwMinor; f[17] = 2;                     // firmware 2.<minor>
        f[18] = 1; f[19] = 1;
        return f;
    }

    [Fact]
    public void Discovery_frame_adds_one_entry_per_system_and_updates_it_on_repeat()
    {
        var data = new DataCache();
        var frame = DiscoFrame(4321, "BMS-A", 3);

        // Convert takes the frame by ref, so ParseDisco gets whatever array Convert leaves.
        Assert.Equal(MsgTypes.SystemDiscoInfo, MsgTypeHelper.Convert(ref frame));

        var entry = MsgSystemDisco.ParseDisco(frame, data);

        Assert.Same(entry, Assert.Single(data.DiscoSystem));
        Assert.Equal(4321, entry.SystemID);
        Assert.Equal("BMS-A", entry.SysCode);
        Assert.Equal(77, entry.HubID);
        Assert.Equal("2.3", entry.FwVersText);
        // The entry's name is built from the system ID with a pending marker.
        Assert.Equal("SYS4321 - Pending", entry.SysName);

        var again = MsgSystemDisco.ParseDisco(DiscoFrame(4321, "BMS-A", 4), data);
        Assert.Same(entry, again);
        Assert.Single(data.DiscoSystem);
        Assert.Equal("2.4", entry.FwVersText);

        MsgSystemDisco.ParseDisco(DiscoFrame(4322, "BMS-B", 3), data);
        Assert.Equal(new ushort[] { 4321, 4322 }, data.DiscoSystem.Select(x => x.SystemID));
    }

    [Fact]
    public void Discovery_frame_of_wrong_length_is_rejected_without_an_entry()
    {
        var data = new DataCache();
        // Dropping the last byte leaves a 49-byte frame.
        var frame = DiscoFrame(4321, "BMS-A", 3)[..49];

        Assert.Throws<ArgumentOutOfRangeException>(() => MsgSystemDisco.ParseDisco(frame, data));
        Assert.Empty(data.DiscoSystem);
    }
}
