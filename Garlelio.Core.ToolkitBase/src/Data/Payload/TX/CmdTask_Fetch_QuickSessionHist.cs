using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Request Toolkipro generates Current Session History
    /// ETH should respond with a <see cref="Payload.RX.CmdEcho_QuickSessionHistJson"/> 
    /// </summary>
    public class CmdTask_Fetch_QuickSessionHist
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_FetchQuickSessionHist;
        /// <summary>
        /// Layout: header 0-7, record ID at 8-9, token 10-11, checksum 12. This is the same shape
        /// as the daily history request.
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

            // The uint is cut to a ushort, so record IDs of 65536 or more wrap. For example, 65537
            // is sent as 1.
            Data.Types.MsgConverter.Merge(buffer, 3 + 1 + 4, (ushort)recordID);

            // The token sits right after the 2-byte record field.
            Data.Types.MsgConverter.MergeAuthToken(buffer, 3 + 1 + 4 + 2, data);
            Data.Types.MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
