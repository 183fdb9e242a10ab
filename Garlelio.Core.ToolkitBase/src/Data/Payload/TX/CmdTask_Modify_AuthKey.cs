using Garlelio.Core.ToolkitBase.Data.Types;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To updated a new auth key
    /// </summary>
    public class CmdTask_Modify_AuthKey
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifyAuthKey;
        /// <summary>
        /// Layout: header 0-7, current key 8-11, new key 12-15, token 16-17, checksum 18.
        /// </summary>
        internal const int MsgLength = 19;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(int AuthKeyOrig,
            int AuthKeyNew,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The current key travels with the new key, so the device can check the old value
            // before it accepts the new one.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // [3+1+4] Auth Key for the modif
            MsgConverter.Merge(buffer, 3 + 1 + 4, AuthKeyOrig);
            // The new key takes bytes 12-15. Both keys are full 4-byte ints, with no narrowing.
            MsgConverter.Merge(buffer, 3 + 1 + 8, AuthKeyNew);

            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 12, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }   
}
