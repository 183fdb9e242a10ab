using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To configure the cell group polling mode
    /// </summary>
    public class CmdTask_Modify_CellGroupPollMode
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_CellGroupMode;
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
        public static byte[] GetBytes(CmuPollerModes pollMode,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The packet is sized by MsgLength. Every offset below has to stay inside its 12
            // bytes.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] CellGroupPollMode is single-byte
            buffer[3 + 1 + 4] = (byte)pollMode;

            // The token follows the single mode byte. The enum cast keeps only the low 8 bits of
            // pollMode.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 4 + 1, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
