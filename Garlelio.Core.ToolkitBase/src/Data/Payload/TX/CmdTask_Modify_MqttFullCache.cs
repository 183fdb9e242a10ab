using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To cache all data into a mqtt server. This does not enable it, we need to do via <see cref="CmdTask_Modify_MqttEnable"/>
    /// </summary>
    public class CmdTask_Modify_MqttFullCache
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifyMqttFullCache;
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
            // This only asks for full caching. Logging itself stays governed by the separate
            // enable command, so the two are sent independently.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);


            /// An additional field that is currently not in use but may so in the future
            buffer[8] = 0;

            // The token sits at 9, after the reserved byte. The layout matches the other MQTT
            // commands.
            MsgConverter.MergeAuthToken(buffer, 9, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
