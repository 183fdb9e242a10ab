/*
 * Builds the 12-byte append-quick-session command from the shared header, a zero sub-type byte at
 * offset 8 and the cached auth token at offset 9.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// append accumulated quick session 
    /// </summary>
    public class CmdTask_AppendQuickSession
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_AppendQuickSession;
        internal const int MsgLength = 12;

        public static byte[] GetBytes(Interfaces.IConnectionMsgHeader stats, Interfaces.IDataCache data)
        {
            //header
            byte[] h_txbuf = MsgHeader.Prepare(stats, MsgLength, MsgType);

            //data
            h_txbuf[8] = 0; //type 0 session sub-type not used

            Types.MsgConverter.MergeAuthToken(h_txbuf, 9, data);
            // Checksum is written last, into byte 11, once the header, sub-type and token are
            // already in place.
            Types.MsgConverter.MergeChecksum(h_txbuf, 11);

            return h_txbuf;
        }
    }
}
