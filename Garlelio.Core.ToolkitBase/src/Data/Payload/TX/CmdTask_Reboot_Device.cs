/*
 * Builds the device reboot command, which takes no parameters: a header, one zero reserved byte,
 * the auth token and the checksum.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Reboot_Device
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_SystemReboot;
        internal const int MsgLength = 12;

        /// <summary>
        /// Keeps no state of its own; every value comes from stats, data and the constants above.
        /// </summary>
        public static byte[] GetBytes(IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);
            // byte 8 Reserved
            bytMsg[8] = 0x00;

            // byte 9-10 Auth token
            Types.MsgConverter.MergeAuthToken(bytMsg, 9, data);

            // byte 11-12 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 11);

            return bytMsg;
        }
    }
}
