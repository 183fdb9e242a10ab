/*
 * Builds the factory reset command, which puts a fixed 32-bit constant where the short commands
 * have a reserved byte, followed by the auth token and checksum.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Reset_DeviceToFactory
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ResetToFactory;
        /// <summary>
        /// Four constant bytes replace the one reserved byte, so 12 + 3 = 15, and the token moves
        /// to 12 and the checksum to 14.
        /// </summary>
        internal const int MsgLength = 15;

        public static byte[] GetBytes(IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // byte 8-11 -495716
            MsgConverter.Merge(bytMsg, 8, -495716);

            // byte 12-13 Auth token
            MsgConverter.MergeAuthToken(bytMsg, 12, data);

            // byte 14-15 CRC
            MsgConverter.MergeChecksum(bytMsg, 14);

            return bytMsg;
        }
    }
}
