using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Forget a WIFI AP with a SSID
    /// </summary>
    public class CmdTask_Modify_ForgetWifiAP
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ForgetWifiAP;
        /// <summary>
        /// Layout: header 0-7, a one-byte field at 8 held at 0, token 9-10, checksum 11.
        /// </summary>
        internal const int MsgLength = 12;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // No argument picks which access point to forget, so the packet has no SSID field.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);


            /// An additional field that is currently not in use but may so in the future
            buffer[8] = 0;

            // The token sits at 9, right after the reserved byte. If that field is ever used, this
            // offset stays the same.
            MsgConverter.MergeAuthToken(buffer, 9, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
