/*
 * Builds a 91-byte MQTT property topic save command. It takes the header from MsgHeader.Prepare
 * and writes the auth token at 88 and the checksum at 90. Indices 8 to 87 stay as Prepare returned
 * them.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveMqttPropTopic
    {
        internal const int MsgLength = 91;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_MqttPropSetup_Topic;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IMqttPropSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            // The token takes 88 and 89; the checksum goes last at 90, the final index of the
            // 91-byte array.
            bytes.MergeAuthToken(88, data);
            bytes.MergeChecksum(90);
            return bytes;
        }
    }
}
