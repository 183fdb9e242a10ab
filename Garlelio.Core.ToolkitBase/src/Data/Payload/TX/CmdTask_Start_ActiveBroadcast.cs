/*
 * Builds the start active broadcast command, carrying a 16-bit interval in milliseconds before the
 * auth token and checksum.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Start_ActiveBroadcast
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_StartActiveBroadcast;
        /// <summary>
        /// The two-byte interval takes the place of the one reserved byte, so 12 + 1 = 13, and the
        /// token and checksum start at 10 and 12.
        /// </summary>
        internal const int MsgLength = 13;

        /// <summary>
        /// Because it is a short, Interval tops out at 32767 ms.
        /// </summary>
        public static byte[] GetBytes(short Interval, IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // byte 8-9 Interval to broadcast in ms
            Types.MsgConverter.Merge(bytMsg, 8, Interval);

            // byte 10-11 Auth token
            Types.MsgConverter.MergeAuthToken(bytMsg, 10, data);

            // byte 12-13 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 12);

            return bytMsg;
        }
    }
}
