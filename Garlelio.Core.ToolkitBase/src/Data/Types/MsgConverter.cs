/*
 * Reads and writes fixed-layout binary message fields in byte arrays: bit flags, integers and
 * floats in the platform byte order via BitConverter, ASCII text, timestamps as 32-bit seconds
 * counts, and scaled values such as volts, amps, state of charge and temperature. Most To* readers
 * have a matching Merge* writer using the same offset and scaling, so a value written at an index
 * can be read back from it. Shunt readers and writers take their scale either from the data
 * cache's shunt setup or directly. Payload helpers set a two's-complement checksum byte or compute
 * a CRC16.
 */
using System;
using System.Text;
using Garlelio.Core.ToolkitBase.API;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Types;

public static class MsgConverter
{
    /// <summary>
    /// Local-kind epoch used by the DateTime Merge and the ToDateTime readers; values are stored as
    /// whole seconds since this moment, with fractions dropped by the uint cast.
    /// </summary>
    private static readonly DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);

    public const decimal MilliDenominator = 1000m;

    #region Prelim

    private const int lenInt16 = 2;
    private const int lenInt32 = 4;
    private const int lenFloat = 4;
    private const int lenDateTime = sizeof(ulong);

    #endregion

    #region Buffer Converter

    /// <summary>
    /// True only when every bit of flag is set, so a multi-bit flag with one bit clear yields
    /// false.
    /// </summary>
    public static bool ToBit(this byte msg, BitPosition flag)
    {
        return (msg & (byte)flag) == (byte)flag;
    }

    public static bool ToBit(byte[] msg, int index, BitPosition flag)
    {
        return (msg[index] & (byte)flag) == (byte)flag;
    }

    /// <summary>
    /// Only ORs the flag in: passing false leaves a bit that is already set untouched rather than
    /// clearing it.
    /// </summary>
    public static void Merge(ref byte msg, BitPosition flag, bool value)
    {
        msg |= value ? (byte)flag : (byte)0;
    }

    public static void Merge(this byte[] msg, int index, BitPosition flag, bool value)
    {
        byte b = msg[index];
        Merge(ref b, flag, value);
        msg[index] = b;
    }

    public static void Merge(this byte[] msg, int index, byte value)
    {
        msg[index] = value;
    }

    public static void Merge(this byte[] msg, int index, float value)
    {
        try
        {
            Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenFloat);
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static void Merge(this byte[] msg, int index, ulong value)
    {
        try
        {
            Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenDateTime);
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static void Merge(this byte[] msg, int index, long value)
    {
        try
        {
            Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenDateTime);
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static void Merge(this byte[] msg, int index, short value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenInt16);
    }

    public static void Merge(this byte[] msg, int index, int value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenInt32);
    }

    public static void Merge(this byte[] msg, int index, ushort value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenInt16);
    }

    public static void Merge(this byte[] msg, int index, uint value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, msg, index, lenInt32);
    }

    public static void Merge(this byte[] msg, int index, DateTime value)
    {
        Array.Copy(BitConverter.GetBytes((uint)(value - Jan1St1970).TotalSeconds), 0, msg, index, lenInt32);
    }

    private static DateTime old_ToDateTime(byte[] msg, int index)
    {
        return DateTime.FromBinary(BitConverter.ToInt64(msg, index));
    }

    private static void old_Merge(ref byte[] msg, int index, DateTime value)
    {
        Array.Copy(BitConverter.GetBytes(value.ToBinary()), 0, msg, index, lenDateTime);
    }

    /// <summary>
    /// Packs seconds halved into bits 0-4, minute into 5-10, hour into 11-15, day into 16-20, month
    /// into 21-24 and years since 1980 from bit 25, so odd seconds lose one second;
    /// DosTimeToDateTime unpacks the same fields.
    /// </summary>
    private static uint DateTimeToDosTime(DateTime _dt)
    {
        return (uint)(
            (_dt.Second / 2) | (_dt.Minute << 5) | (_dt.Hour << 11) | (_dt.Day << 16) | (_dt.Month << 21) |
            ((_dt.Year - 1980) << 25)
        );
    }

    private static DateTime DosTimeToDateTime(uint _dt)
    {
        return new DateTime(
            (int)(_dt >> 25) + 1980,
            (int)(_dt >> 21) & 15,
            (int)(_dt >> 16) & 31,
            (int)(_dt >> 11) & 31,
            (int)(_dt >> 5) & 63,
            (int)(_dt & 31) * 2
        );
    }

    public static string? ToRawString(byte[] msg, int index, int count)
    {
        return Encoding.ASCII.GetString(msg, index, count);
    }

    public static void Merge(this byte[] msg, String? Text, int index)
    {
        if (Text == null) return;
        Encoding.ASCII.GetBytes(Text, 0, Text.Length, msg, index);
    }

    /// <summary>
    /// Copies at most length characters; shorter text leaves the rest of the field as it was, with
    /// no padding written.
    /// </summary>
    public static void Merge(this byte[] msg, String? Text, int index, int length)
    {
        if (Text == null) return;

        var numBytes = Text.Length;
        if (numBytes > length)
        {
            numBytes = length;
        }

        Encoding.ASCII.GetBytes(Text, 0, numBytes, msg, index);
    }

    #endregion

    #region User Friendly

    public static string ToCleanString(byte[] msg, int offset, int length)
    {
        var str = ToRawString(msg, offset, length);
        return CleanString(str)!;
    }

    /// <summary>
    /// Text stops at the first NUL, other control characters become spaces and trailing whitespace
    /// is trimmed, so "AB\tC\0xyz" becomes "AB C". Null and empty strings come back as given.
    /// </summary>
    public static string? CleanString(string? s)
    {
        if (s != null && s.Length > 0)
        {
            var sb = new StringBuilder(s.Length);
            foreach (var c in s)
            {
                if (c == '\0')
                    break;
                if (char.IsControl(c))
                    sb.Append(" ");
                else
                    sb.Append(c);
            }
            s = sb.ToString().TrimEnd();
        }

        return s;
    }

    public static DateTime? ToDateTimeNullable(byte[] msg, int index)
    {
        var secs = BitConverter.ToUInt32(msg, index); //4bytes

        // A zero count reads as no timestamp rather than as the epoch itself.
        return secs == 0 ? null : Jan1St1970.AddSeconds(secs);
    }

    public static DateTime ToDateTime(this byte[] msg, int index)
    {
        var secs = BitConverter.ToUInt32(msg, index); //4bytes

        return Jan1St1970.AddSeconds(secs);
    }

    public static sbyte ToCelcius(byte[] msg, int offset)
    {
        // Temperatures are stored offset by 40, so byte 0 is -40 and byte 167 is 127; MergeCelcius
        // adds the same offset.
        return (sbyte)(msg[offset] - 40);
    }

    public static decimal ToVoltFromMilli(byte[] msg, int offset)
    {
        return BitConverter.ToUInt16(msg, offset) / MilliDenominator;
    }

    public static decimal ToAmpFromMilli(byte[] msg, int offset)
    {
        return BitConverter.ToUInt16(msg, offset) / MilliDenominator;
    }

    /// <summary>
    /// Quantises to the 0.5 steps that MergeSoC stores: 37.3 gives 84.6, truncated to byte 84, then
    /// 74 / 2 = 37. Values outside the byte range after scaling throw OverflowException from the
    /// decimal cast.
    /// </summary>
    public static decimal ToSocLoRes(decimal value)
    {
        return ((byte)(value * 2m + 10m) - 10) / 2m;
    }

    public static decimal ToSoc(byte[] msg, int index)
    {
        return msg[index] * 0.5m - 5; //allow range from -5 to 122.5
    }

    public static decimal ToSocHiRes(byte[] msg, int index)
    {
        return BitConverter.ToInt16(msg, index) / 100m;
    }

    public static decimal ToCrate(byte[] msg, int index)
    {
        return BitConverter.ToUInt16(msg, index) / 100m;
    }

    public static decimal ToSupplyV(byte[] msg, int index)
    {
        return BitConverter.ToUInt16(msg, index) / 100m;
    }

    public static decimal ToShuntVolt(byte[] msg, int index, IDataCache data)
    {
        var scale = data.ShuntSetup.Scale16_volt;
        return ToShuntVolt(msg, index, scale);
    }

    public static decimal ToShuntVolt(byte[] msg, int index, decimal scale)
    {
        // A zero scale falls back to 100, so the raw count is read as hundredths.
        if (scale == 0m) scale = 100m;
        return BitConverter.ToUInt16(msg, index) / scale;
    }

    public static decimal ToShuntAmp(byte[] msg, int index, IDataCache data)
    {
        var scale = data.ShuntSetup.Scale16_amp;
        return ToShuntAmp(msg, index, scale);
    }

    public static decimal ToShuntAmp(byte[] msg, int index, decimal scale)
    {
        if (scale == 0m) scale = 100m;
        return BitConverter.ToUInt16(msg, index) / scale;
    }

    public static int ToRssiPercentage(sbyte rssi)
    {
        // Anything above -50 is 100; below that each unit counts 2 percent, so -60 gives 80 and
        // -100 gives 0, while values under -100 come out negative.
        if (rssi > -50) return 100;
        return (100 + rssi) * 2;
    }

    public static void MergeMilliVolt(this byte[] buffer, int index, decimal value)
    {
        // Stores the value in thousandths: 3.7 becomes 3700. The decimal-to-UInt16 cast truncates
        // fractions and throws OverflowException for negatives or values above 65.535.
        Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(value * MilliDenominator)), 0, buffer, index, lenInt16);
    }

    public static void MergeMilliAmp(this byte[] buffer, int index, decimal value)
    {
        Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(value * MilliDenominator)), 0, buffer, index, lenInt16);
    }

    public static void MergeSupplyV(this byte[] buffer, int index, decimal value)
    {
        Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(value * 100m)), 0, buffer, index, lenInt16);
    }

    public static void MergeCrate(this byte[] buffer, int index, decimal value)
    {
        Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(value * 100m)), 0, buffer, index, lenInt16);
    }

    public static void MergeCelcius(this byte[] buffer, int index, sbyte value)
    {
        var temp = (byte)(value + 40);
        buffer[index] = temp;
    }

    public static void MergeSoC(this byte[] buffer, int index, decimal value)
    {
        // Encodes half-percent steps offset by 10, so -5 maps to 0; this is the inverse of ToSoc,
        // and 37.3 becomes byte 84.
        var temp = (byte)(value * 2m + 10m);
        buffer[index] = temp;
    }

    public static void MergeTime(this byte[] buffer, int index, DateTime value)
    {
        Buffer.BlockCopy(BitConverter.GetBytes((uint)(value - TimeUtils.Jan1St1970).TotalSeconds), 0, buffer, index, lenInt32);
    }

    public static void MergeShuntV(this byte[] buffer, int index, decimal value, IDataCache data)
    {
        var scale = data.ShuntSetup.Scale16_volt;
        MergeShuntV(buffer, index, value, scale);
    }

    public static void MergeShuntV(this byte[] buffer, int index, decimal value, decimal scale)
    {
        if (scale == 0m) scale = 100m;
        Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(value * scale)), 0, buffer, index, lenInt16);
    }

    public static void MergeShuntAmp(this byte[] buffer, int index, decimal value, IDataCache data)
    {
        var scale = data.ShuntSetup.Scale16_amp;
        MergeShuntAmp(buffer, index, value, scale);
    }

    public static void MergeShuntAmp(this byte[] buffer, int index, decimal value, decimal scale)
    {
        if (scale == 0m) scale = 100m;
        Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(value * scale)), 0, buffer, index, lenInt16);
    }

    #endregion

    #region FW Payload

    public static void MergeChecksum(this byte[] buffer, int index)
    {
        // Writes into the final byte, which must be reserved, a value that makes the sum of all
        // bytes a multiple of 256: a sum of 300 gives -300 % 256 = -44, cast to 212, and 300 + 212
        // = 512.
        int lastIndex = buffer.Length - 1;
        long checkSum = 0;
        for (int i = 0; i < lastIndex; i++)
        {
            checkSum += buffer[i];
        }

        buffer[lastIndex] = (byte)((0 - checkSum) % 256);
    }

    public static void MergeAuthToken(this byte[] buffer, int index, IDataCache data)
    {
        // The token is written by whichever Merge overload matches the type of the cache's token.
        Merge(buffer, index, data.SystemStatus.AuthToken);
    }

    public static void MergeAuthToken(this byte[] buffer, int index, UInt16 value)
    {
        Merge(buffer, index, value);
    }

    public static UInt16 ToPayloadCRC16(byte[] buffer, int index, int length)
    {
        // Covers only the length bytes starting at index, unlike MergeChecksum, which sums
        // everything before the last byte.
        var checksum = Crc16.ComputeChecksum(buffer, index, length);
        return checksum;
    }

    #endregion
}
