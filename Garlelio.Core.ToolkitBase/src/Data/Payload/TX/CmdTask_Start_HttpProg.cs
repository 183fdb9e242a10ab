/*
 * Builds the start HTTP programming command, placing a URL in a fixed 60-byte field ahead of the
 * auth token and checksum.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Start_HttpProg
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_StartHttpProg;
        /// <summary>
        /// 8 + 60 = 68 for the token and 70 for the checksum; the fixed 60-byte field keeps these
        /// offsets the same for any URL length.
        /// </summary>
        internal const int MsgLength = 71;

        public static byte[] GetBytes(string url, IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // byte 8-67 Url to pull bat files from
            Types.MsgConverter.Merge(bytMsg, url, 8, 60);

            // byte 68-69 Auth token
            Types.MsgConverter.MergeAuthToken(bytMsg, 68, data);

            // byte 70-71 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 70);
            return bytMsg;
        }
    }
}
