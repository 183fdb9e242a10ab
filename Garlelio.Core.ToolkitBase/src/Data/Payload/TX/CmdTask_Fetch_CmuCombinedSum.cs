
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Request Toolkitpro for a combined CMU summary of a node.
    /// ETH should respond with a <see cref="Payload.RX.CmdEcho_CmuCombinedSum"/>
    /// </summary>
    public class CmdTask_Fetch_CmuCombinedSum
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_FetchCmuCombinedSum;
        /// <summary>
        /// Layout: header 0-7, node ID at 8, token 9-10, checksum 11.
        /// </summary>
        internal const int MsgLength = 12;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort nodeID,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);
            // Only the low byte of nodeID is sent. For example, 300 goes out as 44, so IDs above
            // 255 reach a different node.
            buffer[3 + 1 + 4] = (byte)nodeID;
            
            // The token follows the single node byte directly. If the node field grows, this
            // offset and MsgLength must grow with it.
            Data.Types.MsgConverter.MergeAuthToken(buffer, 3 + 1 + 4 + 1, data);
            Data.Types.MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
