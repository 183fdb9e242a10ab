using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To manually trigger instructions to CELLMON to engage bypasss
    /// </summary>
    public class CmdTask_Modify_CellMonBypass
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ManualCellMonBypass;
        /// <summary>
        /// Layout: header 0-7, node at 8, bypass PWM at 9, time 10-11, token 12-13, checksum 14.
        /// </summary>
        internal const int MsgLength = 15;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="override_BypassPWM">0x00 = to cancel an ongoing manual override, else mute CELLMON</param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort nodeID,
            ushort override_BypassPWM,
            int override_Timems,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // Both ushort arguments are narrowed to one byte each below, so values above 255 wrap.
            // For example, 256 is sent as 0.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] NodeID is single-byte
            buffer[3 + 1 + 4] = (byte) nodeID;

            // [3+1+5] Bypass_BypassPWM is single-byte
            buffer[3 + 1 + 5] = (byte) override_BypassPWM;

            // [3+1+6] Override_Time is  2-byte, in millisecs
            MsgConverter.Merge(buffer, 3 + 1 + 6, (ushort)(override_Timems / 100));        // Rescales to 100msec units

            // The time field counts in 100 ms steps, and integer division drops any remainder. For
            // example, 2550 ms becomes 25, which the device reads as 2500 ms, and 99 ms becomes 0.
            // Above 6553599 ms the ushort cast wraps.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 8, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
