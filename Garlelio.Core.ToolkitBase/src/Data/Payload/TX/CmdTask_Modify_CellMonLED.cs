using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To manually trigger instructions to CELLMON to drive its LED
    /// </summary>
    public class CmdTask_Modify_CellMonLED
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ManualCellMonLed;
        /// <summary>
        /// Layout: header 0-7, node at 8, LED control at 9, time 10-11, token 12-13, checksum 14.
        /// </summary>
        internal const int MsgLength = 15;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="ledCtrl">bit 0 is LED state</param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort nodeID,
            ushort ledCtrl,
            int override_Timems,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // Same shape as the bypass command: each ushort argument is narrowed to one byte, and
            // the time is rescaled.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] NodeID is single-byte
            buffer[3 + 1 + 4] = (byte)nodeID;

            // [3+1+5] LedCtrl is single-byte
            buffer[3 + 1 + 5] = (byte)ledCtrl;

            // [3+1+6] Override_Time is  2-byte, in millisecs
            MsgConverter.Merge(buffer, 3 + 1 + 6, (ushort)(override_Timems / 100));        // Rescales to 100msec units

            // The duration is in 100 ms steps and truncated. For example, 1050 ms is sent as 10,
            // which means 1000 ms. A negative or very large override_Timems wraps when cast to
            // ushort.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 8, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
