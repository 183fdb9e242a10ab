/*
 * Builds the wizard recent time modify command: a header of this type, a zero reserved byte, the
 * auth token, then the checksum.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class CmdTask_Modify_WizardRecentTime
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifyWizardRecentTime;
        /// <summary>
        /// This is the same 12 as the other payload-free commands, since only the reserved byte
        /// sits between the header and the token.
        /// </summary>
        internal const int MsgLength = 12;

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
