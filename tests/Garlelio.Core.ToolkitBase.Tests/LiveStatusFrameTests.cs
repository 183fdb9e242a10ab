/*
 * Builds version 03 live status frames by hand and parses each one through both paths. Parse
 * writes into a DataCache, and ParseBuffer returns the schema. The tests check how each raw field
 * is scaled: millivolts become volts, 0.01 steps become percent, and a +40 temperature offset is
 * removed. Two edge cases are covered: a version 01 frame reads its flags from the same byte, and
 * a 56-byte frame throws without touching the cache.
 */
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.RX;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Tests;

// The live status broadcast (0x3233, 57 bytes) as the UDP service handles it: type from the
// header, then Parse into the cache and ParseBuffer into the schema it raises.
public class LiveStatusFrameTests
{
    /// <summary>
    /// The timestamp is UTC so that the seconds-since-epoch value written into the frame converts
    /// back to exactly this instant.
    /// </summary>
    private static readonly DateTime DeviceTime = new(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);

    /// <summary>
    /// Passing a length of 56 leaves out byte 56, the last byte of the 57-byte layout.
    /// </summary>
    private static byte[] LiveFrame(int length = 57)
    {
        var f = Frames.Raw(0x3233, length, 0x0102);
        f[8] = (byte)SysOpStates.Charging;
        f[9] = (byte)SysAuthModes.Technician;
        f[10] = 0b0000_1001;            // batt ok, heating on
        f[11] = 0b0001_0001;            // charge on, cells in bypass
        // Cell voltages are in millivolts: 3301 reads back as 3.301 V.
        Frames.Put(f, 12, (ushort)3301);
        Frames.Put(f, 14, (ushort)3345);
        Frames.Put(f, 16, (ushort)3320);
        f[18] = 60; f[19] = 65; f[20] = 62; // +40 offset: 20, 25, 22 degrees
        f[21] = 3;
        Frames.Put(f, 22, (ushort)5230);  // 52.30 V at the default scale
        // Current is a float in mA: -12500 reads back as -12.5 A.
        Frames.Put(f, 24, -12500f);       // mA
        Frames.Put(f, 28, -650f);
        Frames.Put(f, 32, (short)8750);   // 87.50 %
        // Stored as a little-endian uint of whole seconds since the Unix epoch, starting at byte
        // 47.
        Frames.Put(f, 47, (uint)(DeviceTime - DateTime.UnixEpoch).TotalSeconds);
        // Read back as DiffLogicTicks.
        if (length > 56) f[56] = 7;
        return f;
    }

    [Fact]
    public void Frame_is_typed_from_header_and_parsed_into_cache_and_schema()
    {
        var data = new DataCache();
        var frame = LiveFrame();

        // Convert takes the frame by ref, so the later calls use whatever array it leaves in
        // frame.
        Assert.Equal(MsgTypes.StatusLiveDisplayInfo_03, MsgTypeHelper.Convert(ref frame));

        MsgStatusLiveDisplay_03.Parse(frame, data);

        Assert.Equal(SysOpStates.Charging, data.SystemStatus.OpState);
        Assert.Equal(SysAuthModes.Technician, data.SystemStatus.AuthMode);
        Assert.Equal(DeviceTime, data.SystemStatus.DeviceTime);
        Assert.Equal(7, data.SystemStatus.DiffLogicTicks);
        Assert.True(data.ControlCriticalStatus.IsBattOkState);
        Assert.False(data.ControlCriticalStatus.IsTransition);
        Assert.True(data.ControlThermalStatus.IsOnStateHeat);
        Assert.False(data.ControlThermalStatus.IsOnStateCool);
        Assert.True(data.ControlChargeStatus.IsOnState);
        Assert.True(data.ControlChargeStatus.hasCellsInBypass);
        Assert.False(data.ControlDischargeStatus.IsOnState);
        Assert.Equal(3.301m, data.LiveCellStats.MinCellVolt);
        Assert.Equal(3.345m, data.LiveCellStats.MaxCellVolt);
        // 60 minus the 40 offset gives 20.
        Assert.Equal((sbyte)20, data.LiveCellStats.MinCellTemp);
        Assert.Equal((sbyte)25, data.LiveCellStats.MaxCellTemp);
        Assert.Equal(3, data.LiveCellStats.NumOfCellsInBypass);
        Assert.Equal(52.30m, data.ShuntStatus.Volt);
        Assert.Equal(-12.5m, data.ShuntStatus.Amp);
        // 8750 in 0.01 steps gives 87.5 %.
        Assert.Equal(87.5m, data.ShuntStatus.SoC);

        ILiveDisplayStatusSchema raised = MsgStatusLiveDisplay_03.ParseBuffer(frame, data);
        Assert.IsAssignableFrom<IDataSchema>(raised);
        Assert.Equal(SysAuthModes.Technician, raised.AuthMode);
        // The schema keeps two decimals for the high-resolution state of charge.
        Assert.Equal(87.50m, raised.Shunt_SocHiRes);
    }

    [Fact]
    public void Version_01_frame_reads_heating_and_cooling_from_the_same_flag_bits_as_the_newer_ones()
    {
        var data = new DataCache();
        // A 40-byte version 01 frame with only the flag byte set.
        var frame = Frames.Raw(0x3231, 40, 0x0102);
        frame[10] = 0b0000_1001;        // batt ok, heating on

        Assert.Equal(MsgTypes.StatusLiveDisplayInfo_01, MsgTypeHelper.Convert(ref frame));
        MsgStatusLiveDisplay_01.Parse(frame, data);

        Assert.True(data.ControlThermalStatus.IsOnStateHeat);
        Assert.False(data.ControlThermalStatus.IsOnStateCool);
    }

    [Fact]
    public void Frame_of_the_older_length_is_rejected_and_leaves_the_cache_alone()
    {
        var data = new DataCache();

        // Parse throws once it reads past the end of the 56-byte array.
        Assert.Throws<ArgumentOutOfRangeException>(() => MsgStatusLiveDisplay_03.Parse(LiveFrame(56), data));
        // Defaults remain, so no field was written before the throw.
        Assert.Equal(SysAuthModes.Default, data.SystemStatus.AuthMode);
        Assert.Equal(0m, data.LiveCellStats.MinCellVolt);
    }
}
