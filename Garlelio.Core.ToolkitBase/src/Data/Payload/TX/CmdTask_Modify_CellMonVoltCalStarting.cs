using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To start the voltage calibration of a CELLMON with an offset
    /// </summary>
    public class CmdTask_Modify_CellMonVoltCalStarting
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_CellMonVoltCalStarting;
        /// <summary>
        /// Layout: header 0-7, node at 8, offset at 9, token 10-11, checksum 12.
        /// </summary>
        internal const int MsgLength = 13;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort nodeID,
            decimal override_OffsetV,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // Fixed indexes 8 and 9 are used below. They match the 3+1+4 base used in the other
            // packets.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            buffer[8] = (byte)nodeID;
            // VoltOffsetHelper packs the decimal offset into a single byte, so the offset's range
            // and resolution are whatever one byte can encode.
            buffer[9] = VoltOffsetHelper.ToByte(override_OffsetV); 

            // The token offset 3+1+6 is 10, which is right after the offset byte.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 6, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
