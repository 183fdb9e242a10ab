using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To send a CANBUS message over the ADHOC channel.
    /// This command was implemented to help with bring-up of various modules that uses CANBUS to coordinate and talk to BMS.
    /// </summary>
    public class CmdTask_Modify_PostCanbusAdhocMsg
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_PostCanbusAdhocMsg;
        /// <summary>
        /// Layout: header 0-7, frame ID 8-11, length at 12, extended flag in bit 0 of byte 13, data
        /// 14-21, token 22-23, checksum 24.
        /// </summary>
        internal const int MsgLength = 25;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(uint id,
            ulong msgdata,
            ushort len,
            bool ext,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // The frame ID is written as a full 4-byte uint, so both standard and extended
            // identifiers fit.
            MsgConverter.Merge(buffer, 3 + 1 + 4, id);

             MsgConverter.Merge(buffer, 3 + 1 + 8, len);

             // The extended-ID flag uses only bit B0 of byte 13.
             MsgConverter.Merge(buffer, 3 + 1 + 9, BitPosition.Zero, ext);

            // All eight data bytes go out as one ulong, whatever len says. The length field tells
            // the receiver how many of them count.
            MsgConverter.Merge(buffer, 3 + 1 + 10, msgdata);

            // The token offset 3+1+18 is 22, right after the 8-byte data field.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 18, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
