using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To apply a system data preset on the device
    /// </summary>
    public class CmdTask_Modify_SystemDataPreset
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifySystemDataPreset;
        /// <summary>
        /// Layout: header 0-7, fixed 4-byte constant 8-11, preset 12-13, token 14-15, checksum 16.
        /// </summary>
        internal const int MsgLength = 17;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort preset,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // The same fixed int constant comes first in the manufacturing command too. It is
            // always written here, whatever the arguments are.
            MsgConverter.Merge(buffer, 3 + 1 + 4, -495716);

            MsgConverter.Merge(buffer, 3 + 1 + 8, preset);

            // The token offset 3+1+10 is 14, right after the 2-byte preset.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 10, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
