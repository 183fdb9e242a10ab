namespace Garlelio.Core.ToolkitBase.Tests;

// Builds device->app raw ':' frames the way the device sends them: start byte, type (LE) at 1,
// length at 3, system ID (LE) at 4, hub ID at 6, payload from 8.
internal static class Frames
{
    public static byte[] Raw(ushort type, int length, ushort systemId)
    {
        var f = new byte[length];
        f[0] = 0x3A;
        BitConverter.GetBytes(type).CopyTo(f, 1);
        f[3] = (byte)length;
        BitConverter.GetBytes(systemId).CopyTo(f, 4);
        return f;
    }

    public static void Put(byte[] f, int index, ushort v) => BitConverter.GetBytes(v).CopyTo(f, index);
    public static void Put(byte[] f, int index, short v) => BitConverter.GetBytes(v).CopyTo(f, index);
    public static void Put(byte[] f, int index, uint v) => BitConverter.GetBytes(v).CopyTo(f, index);
    public static void Put(byte[] f, int index, float v) => BitConverter.GetBytes(v).CopyTo(f, index);
}
