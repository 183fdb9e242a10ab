using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Takes the specified state of charge and use it to configure the BMS.
    /// </summary>
    public class CmdTask_Modify_ToSocCapacity
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifySocCapacity;
        /// <summary>
        /// Layout: header 0-7, state of charge at 8, token 9-10, checksum 11.
        /// </summary>
        internal const int MsgLength = 12;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="SoC">0.0 - 100.0</param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(decimal SoC,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The decimal SoC, from 0.0 to 100.0, is packed into one byte by MergeSoC, so its
            // resolution is limited by that encoding.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] SOCIn is single-byte
            MsgConverter.MergeSoC(buffer, 3 + 1 + 4, SoC);

            // The token follows the single SoC byte at 9.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 5, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
