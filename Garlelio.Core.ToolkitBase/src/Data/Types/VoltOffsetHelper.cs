using System;
using System.Linq;

namespace Garlelio.Core.ToolkitBase.Data.Types
{
    /// <summary>
    /// Static class for for converting Volt to OffsetRaw (byte) and OffsetRaw (byte) to Volt.
    /// </summary>
    public class VoltOffsetHelper
    {
        public const decimal Zero = 0m;
        public const decimal MaxValue = 0.31m;
        public const decimal MinValue = -0.31m;

        /// <summary>
        /// Returns a byte raw value from a decimal voltage value.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static byte ToByte(decimal input)
        {
            if (input == 0)
            {
                return 0;
            }

            if (input > MaxValue)
            {
                input = MaxValue;
            }
            else if (input < MinValue)
            {
                input = MinValue;
            }

            // Magnitude in 10 mV steps, so 0.31 V gives 31, which fits in the low five bits.
            int result = (int)Math.Round((Math.Abs(input * 100)), 0);

            if (input < 0)
            {
                // Bit 7 carries the sign, so -0.05 V is stored as 0x85.
                result |= (0b10000000);
            }

            return (byte)result;
        }

        /// <summary>
        /// Returns a decimal voltage value from a byte raw given value.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static decimal FromByte(byte input)
        {
            if (input == 0)
            {
                return 0m;
            }

            // Only the low five bits hold the magnitude, so values reach at most 0.31 V.
            decimal result = (input & 31) / 100m; // First identify the voltage factor

            if (input >> 7 == 1) // Next check if the 'sign' bit is set, indicating a negative voltage
            {
                result *= -1;
            }

            return result;
        }

        private static byte ToByteValue(decimal value)
        {
            decimal tmpraw = value * 100;

            if (tmpraw < 0)
            {
                tmpraw *= -1;
                // This path has no clamping; a magnitude of 128 or more would overwrite the sign
                // bit.
                tmpraw += 128; //sets 8th bit
            }
            return (byte)tmpraw;
        }

        private static decimal FromByteValue(byte rawOffset)
        {
            decimal offsetV = rawOffset;

            // Exactly 128 is read as +1.28 V rather than a negative zero.
            if (offsetV > 128)
            {
                offsetV -= 128;
                offsetV *= -1;
            }

            offsetV /= 100;
            return offsetV;
        }
    }
}
