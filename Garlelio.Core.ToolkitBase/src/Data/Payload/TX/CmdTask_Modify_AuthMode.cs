using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To configure the authentication mode
    /// </summary>
    public class CmdTask_Modify_AuthMode
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifyAuthMode;
        /// <summary>
        /// Layout: header 0-7, key 8-11, mode at 12, token 13-14, checksum 15.
        /// </summary>
        internal const int MsgLength = 16;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(int AuthKey,
            SysAuthModes AuthMode,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] AuthKey is 4-byte
            MsgConverter.Merge(buffer, 3 + 1 + 4, AuthKey);
            // The mode enum is cast to a byte, so only its low 8 bits are sent. Enum values above
            // 255 would not survive.
            buffer[3 + 1 + 8] = (byte)AuthMode;

            // The token starts right after the single mode byte.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 9, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
