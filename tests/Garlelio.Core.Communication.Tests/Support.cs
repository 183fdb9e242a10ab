using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garlelio.Core.Communication.Tests;

// Timer the test ticks by hand.
internal sealed class ManualTimer : ITimer
{
    public bool Enabled { get; private set; }
    public event EventHandler Tick;
    public void SetInterval(TimeSpan interval) { }
    public void SetInterval(int interval) { }
    public void Start() => Enabled = true;
    public void Stop() => Enabled = false;
    public void Dispose() { }
    public void Fire() { if (Enabled) Tick?.Invoke(this, EventArgs.Empty); }
}

// Settings are not written to disk in tests.
internal sealed class NoSaveSettingsManager : ISettingsManager
{
    public void Save() { }
}

internal static class Frames
{
    // Device->app raw ':' frame: type (LE) at 1, length at 3, system ID (LE) at 4, payload from 8.
    public static byte[] Raw(ushort type, int length, ushort systemId)
    {
        var f = new byte[length];
        f[0] = 0x3A;
        BitConverter.GetBytes(type).CopyTo(f, 1);
        f[3] = (byte)length;
        BitConverter.GetBytes(systemId).CopyTo(f, 4);
        return f;
    }

    // SLIP decoding as the device does it: DB DC -> C0, DB DD -> DB, up to the END byte C0.
    public static byte[] SlipDecode(byte[] encoded)
    {
        var result = new List<byte>();
        for (int i = 0; i < encoded.Length; i++)
        {
            if (encoded[i] == 0xC0) break;
            if (encoded[i] == 0xDB)
            {
                i++;
                result.Add(encoded[i] == 0xDC ? (byte)0xC0 : (byte)0xDB);
            }
            else result.Add(encoded[i]);
        }
        return result.ToArray();
    }
}
