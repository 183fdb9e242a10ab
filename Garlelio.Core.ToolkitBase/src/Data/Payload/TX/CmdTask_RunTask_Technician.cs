/*
 * Builds a technician sub-task command, where the chosen sub-task takes the byte that the
 * parameterless commands reserve, followed by the auth token and checksum.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_RunTask_Technician
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_TechSubTask;
        /// <summary>
        /// Stays at 12, since the sub-command byte reuses index 8 instead of adding one.
        /// </summary>
        internal const int MsgLength = 12;

        public static byte[] GetBytes(TechnicianSubTasks condition, IConnectionMsgHeader stats, IDataCache data)
        {
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);
            
            // byte 8 Sub command
            bytMsg[8] = (byte)condition;

            // byte 9-10 Auth token
            MsgConverter.MergeAuthToken(bytMsg, 9, data);

            // byte 11-12 CRC
            MsgConverter.MergeChecksum(bytMsg, 11);

            return bytMsg;
        }
    }
}
