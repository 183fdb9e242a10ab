/*
 * Computes a table-driven, reflected CRC-16 with polynomial 0xA001 (0x8005 bit-reversed), a zero
 * start value and no final XOR, over a string, a whole byte array or an array slice. The static
 * constructor fills the 256-entry table before any method can run, and each method then folds one
 * byte per step through that table.
 */
using System.Text;

namespace Garlelio.Core.ToolkitBase.API
{
    public static class Crc16
    {
        const ushort polynomial = 0xA001;

        static readonly ushort[] table = new ushort[256];

        public static ushort ComputeChecksum(string text)
        {
            // Encoding.ASCII turns each non-ASCII character into '?', so such text hashes as if it
            // held that byte.
            return ComputeChecksum(Encoding.ASCII.GetBytes(text));
        }

        public static ushort ComputeChecksum(byte[] bytes)
        {
            ushort crc = 0;
            for (int i = 0; i < bytes.Length; ++i)
            {
                byte ch = (byte)(crc ^ bytes[i]);
                crc = (ushort)((crc >> 8) ^ table[ch]);
            }
            return crc;
        }

        public static ushort ComputeChecksum(byte[] bytes, int start, int length)
        {
            ushort crc = 0;
            // A slice that runs past the array end throws IndexOutOfRangeException.
            for (int i = start; i < start + length; ++i)
            {
                byte ch = (byte)(crc ^ bytes[i]);
                crc = (ushort)((crc >> 8) ^ table[ch]);
            }
            return crc;
        }

        static Crc16()
        {
            ushort value;
            ushort temp;
            for (ushort i = 0; i < table.Length; ++i)
            {
                value = 0;
                temp = i;
                for (byte j = 0; j < 8; ++j)
                {
                    // Bits are taken lowest first, which matches the right shift in the update
                    // loop.
                    if (((value ^ temp) & 0x0001) != 0)
                    {
                        value = (ushort)((value >> 1) ^ polynomial);
                    }
                    else
                    {
                        value >>= 1;
                    }
                    temp >>= 1;
                }
                table[i] = value;
            }
        }
    }
}
