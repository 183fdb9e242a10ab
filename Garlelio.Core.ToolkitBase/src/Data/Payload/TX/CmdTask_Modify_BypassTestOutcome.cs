using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To tell BMS the outcome of the bypass test
    /// </summary>
    public class CmdTask_Modify_BypassTestOutcome
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_BypassOutcome;
        /// <summary>
        /// Layout: header 0-7, outcome at 8, token 9-10, checksum 11.
        /// </summary>
        internal const int MsgLength = 12;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(BypassTestOutcomes bypassOutcome,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The header comes from Prepare. The only payload is one byte.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] BypassOutcome is single-byte
            buffer[3 + 1 + 4] = (byte)bypassOutcome;

            // The token is placed right after the outcome byte. Widening the outcome field would
            // shift it and require a larger MsgLength.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 4 + 1, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
