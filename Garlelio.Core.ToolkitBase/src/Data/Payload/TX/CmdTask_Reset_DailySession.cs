/*
 * Builds the daily session reset command, a parameterless frame of header, zero reserved byte,
 * auth token and checksum.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Reset_DailySession
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ResetDailySession;
        internal const int MsgLength = 12;

        public static byte[] GetBytes(IConnectionMsgHeader stats, IDataCache data)
        {
            // Payload fields begin at index 8, right after what Prepare fills, so the reserved
            // byte is the first one written here.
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
