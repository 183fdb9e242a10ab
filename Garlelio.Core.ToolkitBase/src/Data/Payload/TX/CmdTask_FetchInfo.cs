using System.Linq;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// request to fetch info from device.
    /// </summary>
    public class CmdTask_FetchInfo
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_FetchInfo;
        internal const int MsgLength = 12;

        public static byte[] GetBytes(Data.Types.Enums.CmdRequestTypes query, Interfaces.IConnectionMsgHeader stats, Interfaces.IDataCache data)
        {
            //header
            byte[] h_txbuf = MsgHeader.Prepare(stats, MsgLength, MsgType);

            //data
            h_txbuf[8] = (byte)query; //Setup by default is zero.

            Types.MsgConverter.MergeAuthToken(h_txbuf, 9, data);
            // The checksum is merged last, after every other byte is set.
            Types.MsgConverter.MergeChecksum(h_txbuf, 11);

            return h_txbuf;
        }
    }
}
