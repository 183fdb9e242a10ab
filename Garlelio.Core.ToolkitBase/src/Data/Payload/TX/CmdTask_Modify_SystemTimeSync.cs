using Garlelio.Core.ToolkitBase.Data.Types;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To sync the transmitter's DateTime to BMS. The WIFI module is unable to update its dateTime thru network
    /// </summary>
    public class CmdTask_Modify_SystemTimeSync
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_SystemTimeSync;
        /// <summary>
        /// Layout: header 0-7, time 8-11, token 12-13, checksum 14.
        /// </summary>
        internal const int MsgLength = 15;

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
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);


            // When web sync is configured, UTC is sent. Otherwise local time is sent, so the
            // device clock takes on the host's time zone.
            DateTime IIST = data.TimeSyncSetup.HasWebSync ? DateTime.UtcNow : DateTime.Now;

            // [3+1+4] Lower TIME is 4-byte
            MsgConverter.MergeTime(buffer, 3 + 1 + 4, IIST);

            // The token follows the 4-byte time field.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 8, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
