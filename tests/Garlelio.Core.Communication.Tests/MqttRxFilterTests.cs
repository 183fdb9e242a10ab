/*
 * Feeds ProcessPayload a system setup frame in three forms. Only the intact form may update the
 * cache, and it sets both the name and the receive time, which comes from the frame's send time.
 */
using System.Text;
using Garlelio.Core.Communication.MQTT;
using Garlelio.Core.ToolkitBase.Data;

namespace Garlelio.Core.Communication.Tests;

public class MqttRxFilterTests
{
    // A system setup record (82 bytes, name at 22) as a device publishes it on its data topic: send time at 4, check byte at 3.
    private static byte[] SetupFrame(DateTime sent, byte start = 0x3A)
    {
        var f = Frames.Raw(0x4A36, 82, 0);
        f[0] = start;
        Encoding.ASCII.GetBytes("Bench A").CopyTo(f, 22);
        BitConverter.GetBytes((uint)(sent - new DateTime(1970, 1, 1)).TotalSeconds).CopyTo(f, 4);
        f[3] = 0;
        // The check byte is computed last, over every other byte with itself cleared, so the whole
        // frame sums to 0 mod 256. For example, a sum of 501 leaves 245, which gives 11 and a
        // total of 512.
        f[3] = (byte)(256 - f.Sum(b => b) % 256);
        return f;
    }

    [Fact]
    public void Only_a_frame_with_the_start_byte_and_a_zero_sum_reaches_the_data_cache()
    {
        var data = new DataCache();
        var sent = new DateTime(2026, 12, 14, 10, 0, 0);
        var badSum = SetupFrame(sent);
        badSum[30] ^= 1;

        MqttRxFilter.ProcessPayload(badSum, data, null);
        MqttRxFilter.ProcessPayload(SetupFrame(sent, start: 0x24), data, null);
        Assert.NotEqual("Bench A", data.SystemSetup.SysName);
        Assert.Equal(DateTime.MinValue, data.SystemSetup.CollectRxTime);

        MqttRxFilter.ProcessPayload(SetupFrame(sent), data, null);
        Assert.Equal("Bench A", data.SystemSetup.SysName);
        Assert.Equal(sent, data.SystemSetup.CollectRxTime);
    }
}
