using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To moddify the HW attributes of a CMD dievice (BMS / SMART+ / SMART / PMD)
    /// </summary>
    public class CmdTask_Modify_SystemManufacturing
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifySystemManufacturing;
        /// <summary>
        /// Layout: header 0-7, fixed 4-byte constant 8-11, hardware version 12-13, serial 14-17,
        /// token 18-19, checksum 20.
        /// </summary>
        internal const int MsgLength = 21;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ushort HardwareVers,
            uint SerialNo,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // This fixed int constant is identical to the one in the data preset command, and is
            // written whatever the arguments are.
            MsgConverter.Merge(buffer, 3 + 1 + 4, -495716);

            MsgConverter.Merge(buffer, 3 + 1 + 8, HardwareVers);

            // The serial number is a full 4-byte uint placed after the 2-byte hardware version.
            MsgConverter.Merge(buffer, 3 + 1 + 10, SerialNo);

            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 14, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
