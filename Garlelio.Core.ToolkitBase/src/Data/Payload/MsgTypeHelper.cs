/*
 * Converts between the MsgTypes enum and its 16-bit wire value, either from a number or from a
 * received buffer.
 */
using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload
{
    public class MsgTypeHelper
    {
        /// <summary>
        /// Reads the two type bytes at offset 1 in the machine's byte order; BitConverter throws if
        /// the buffer has fewer than three bytes.
        /// </summary>
        public static MsgTypes Convert(ref byte[] rxbytes)
        {
            return Convert(BitConverter.ToUInt16(rxbytes, MsgFieldPos.MsgType));
        }

        public static ushort Convert(MsgTypes input)
        {
            return (ushort)input;
        }

        public static MsgTypes Convert(ushort input)
        {
            MsgTypes h_returnedValue = MsgTypes.Unknown;

            try
            {
                h_returnedValue = (MsgTypes)input;
            }
            catch
            {
                h_returnedValue = MsgTypes.Unknown;
            }
            return h_returnedValue;
        }
    }
}
