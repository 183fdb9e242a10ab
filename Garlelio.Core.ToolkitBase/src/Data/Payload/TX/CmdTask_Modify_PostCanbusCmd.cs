using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// A proxy command to trigger a BMS CANBUS command. 
    /// BMS is either the master or slave, you must check <see cref="Data.Schema.MetricSummaryBMS"/>'s 
    /// <see cref="Data.Schema.MetricSummaryBMS.BMSStatus"/> and check <see cref="ComponentStatus.IsSlave"/>
    /// </summary>
    public class CmdTask_Modify_PostCanbusCmd
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_PostCanbusCommand;
        /// <summary>
        /// Layout: header 0-7, option1 8-11, option2 12-15, token 16-17, checksum 18.
        /// </summary>
        internal const int MsgLength = 19;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(uint option1,
            uint option2,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The two options are passed through as raw 4-byte values. Their meaning depends on
            // whether the BMS is master or slave, so callers must check that first.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            MsgConverter.Merge(buffer, 3 + 1 + 4, option1);
            // option2 starts 4 bytes after option1. Both are full uints and are not narrowed.
            MsgConverter.Merge(buffer, 3 + 1 + 8, option2);

            // The token follows the second option at 16.
            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 12, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
