using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Introduce a WIFI ACCESSPOINT, expessed by its ssid and password pair
    /// </summary>
    public class CmdTask_Modify_JoinWifiAP
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_JoinWifiAP;
        /// <summary>
        /// Layout: header 0-7, SSID 8-39, password 40-103, token 104-105, checksum 106, for 107
        /// bytes.
        /// </summary>
        internal const int MsgLength = 107;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(
            string ssid,
            string pwd,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // The SSID gets a fixed 32-byte slot starting at byte 8, so it ends just before the
            // password slot at 40.
            Data.Types.MsgConverter.Merge(buffer, ssid, 8, 32);
            // The password gets a fixed 64-byte slot, bytes 40-103. Together the two slots make up
            // the 100 bytes counted in the token offset.
            Data.Types.MsgConverter.Merge(buffer, pwd, 40, 64);

            // The offset 3+1+100 is 104, the first byte after the password slot.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 100, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
