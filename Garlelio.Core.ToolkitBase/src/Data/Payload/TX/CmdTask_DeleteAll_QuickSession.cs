/*
 * Builds the 12-byte command that removes all quick session records, laid out as header, zero
 * sub-type at offset 8 and auth token at offset 9.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// remove all quick session records
    /// </summary>
    public class CmdTask_DeleteAll_QuickSession
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_DeleteAllQuickSession;
        internal const int MsgLength = 12;

        public static byte[] GetBytes(Interfaces.IConnectionMsgHeader stats, Interfaces.IDataCache data)
        {
            //header
            byte[] h_txbuf = MsgHeader.Prepare(stats, MsgLength, MsgType);

            //data
            h_txbuf[8] = 0; //type 0 session sub-type not used

            Types.MsgConverter.MergeAuthToken(h_txbuf, 9, data);
            // Checksum goes into byte 11, the end of the frame, after the token has been merged.
            Types.MsgConverter.MergeChecksum(h_txbuf, 11);

            return h_txbuf;
        }

    }
}
