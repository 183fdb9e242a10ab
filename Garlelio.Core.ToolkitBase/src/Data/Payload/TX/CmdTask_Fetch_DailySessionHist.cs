using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Request Toolkitpro for a daily session history record.
    /// ETH should respond with a <see cref="Payload.RX.CmdEcho_DailySessionJson"/> 
    /// </summary>
    public class CmdTask_Fetch_DailySessionHist
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_FetchDailySessionHist;
        /// <summary>
        /// Layout: header 0-7, record ID at 8-9, token 10-11, checksum 12.
        /// </summary>
        internal const int MsgLength = 13;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(uint recordID,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // The record ID is cut to 16 bits, so only the low half of the uint is sent. For
            // example, 70000 goes out as 4464.
            Data.Types.MsgConverter.Merge( buffer, 3 + 1 + 4, (ushort) recordID);

            // The token offset of 10 assumes the record field is exactly 2 bytes wide.
            Data.Types.MsgConverter.MergeAuthToken(buffer, 3 + 1 + 4 + 2, data);
            Data.Types.MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
