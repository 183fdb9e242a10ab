/*
 * Builds a factory sub-task command: the same fixed 32-bit constant as the factory reset, then one
 * byte selecting the sub-task, then the auth token and checksum.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_RunTask_Factory
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_FactorySubTask;
        /// <summary>
        /// Carries one sub-command byte more than the factory reset frame, so 15 + 1 = 16.
        /// </summary>
        internal const int MsgLength = 16;

        /// <summary>
        /// The cast keeps only the low byte of condition, so sub-task values must fit in 0-255.
        /// </summary>
        public static byte[] GetBytes(FactorySubTasks condition, IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // byte 8-11 -495716
            MsgConverter.Merge(bytMsg, 8, -495716);

            // byte 12 Sub command
            bytMsg[12] = (byte)condition;

            // byte 13-14 Auth token
            MsgConverter.MergeAuthToken(bytMsg, 13, data);

            // byte 15-16 CRC
            MsgConverter.MergeChecksum(bytMsg, 15);

            return bytMsg;
        }
    }
}
