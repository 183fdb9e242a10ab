using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To disable logging through the MQTT server
    /// </summary>
    public class CmdTask_Modify_MqttDisable
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifyMqttDisable;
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
            // The message type alone tells the device to disable logging. The payload carries no
            // settings.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);


            /// An additional field that is currently not in use but may so in the future
            buffer[8] = 0;

            // The token follows the reserved byte at offset 9, the same layout as the enable
            // command.
            MsgConverter.MergeAuthToken(buffer, 9, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
