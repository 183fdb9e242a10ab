using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To set settings for cycles
    /// </summary>
    public class CmdTask_Modify_SocCycles
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifySocCount;
        /// <summary>
        /// Layout: header 0-7, cycle count 8-9, token 10-11, checksum 12.
        /// </summary>
        internal const int MsgLength = 13;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort SocCycles,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The buffer is sized for one 2-byte count. A wider count would need a larger
            // MsgLength and a later token offset.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            MsgConverter.Merge(buffer, 3 + 1 + 4, SocCycles);

            // The token follows the 2-byte count at 10.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 6, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
