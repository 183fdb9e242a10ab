/*
 * Builds the reset-to-default command as a bare frame of header, reserved zero, auth token and
 * checksum, taking nothing from the caller beyond stats and data.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Reset_DeviceToDefault
    {
        /// <summary>
        /// Only the message type differs from the other 12-byte reserved-byte commands; the body
        /// layout is the same.
        /// </summary>
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ResetToDefault;
        internal const int MsgLength = 12;

        public static byte[] GetBytes(IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);
            // byte 8 Reserved
            bytMsg[8] = 0x00;

            // byte 9-10 Auth token
            Types.MsgConverter.MergeAuthToken(bytMsg, 9, data);

            // byte 11-12 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 11);

            return bytMsg;
        }
    }
}
