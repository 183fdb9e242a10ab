using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To configure the WIFI transmit mode
    /// </summary>
    public class CmdTask_Modify_WifiTxMode
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_WifiTxMode;
        /// <summary>
        /// Layout: header 0-7, poll mode at 8, token 9-10, checksum 11.
        /// </summary>
        internal const int MsgLength = 12;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(WifiPollerModes pollMode,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The RAPIDPOLL mode set through this command is what activates the simulator.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] PollMode is single-byte
            buffer[3 + 1 + 4] = (byte)pollMode;

            // The mode enum goes out as one byte, and the token follows it at 9.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 5, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
