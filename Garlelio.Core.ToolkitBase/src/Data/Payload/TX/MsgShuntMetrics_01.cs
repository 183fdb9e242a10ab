/*
 * Encodes shunt metrics into a 95-byte message. After the header from MsgHeader.Prepare, it writes
 * four 4-byte times at 8 to 23, two presence flags at 24 and 25, and the SoC cycle count as a
 * 2-byte short at 90. The auth token from the data cache and the checksum at 94 follow. The short
 * cast wraps counts above 32,767 in an unchecked context, so 32,768 would be sent as -32,768.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgShuntMetrics_01
    {
        internal const int MsgLength = 95;
        internal const MsgTypes MsgType = MsgTypes.DailySessionHistResp;

        public static byte[] GetBytes(IShuntMetricsSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            // The times run in the order low recal, high recal, low count, high count, 4 bytes
            // apart.
            bytes.MergeTime(8, setup.lastTimeSocLoRecal);
            bytes.MergeTime(12, setup.lastTimeSocHiRecal);
            bytes.MergeTime(16, setup.lastTimeSocCountLo);
            bytes.MergeTime(20, setup.lastTimeSocCountHi);

            bytes.Merge(24, BitPosition.Zero, setup.hasShuntSocCountLo);
            bytes.Merge(25, BitPosition.Zero, setup.hasShuntSocCountHi);

            // 26~89 reserved
            bytes.Merge(90, (short)setup.ShuntSocCycles);

            // The token fills 92–93, leaving 94 as the final index for the checksum.
            bytes.MergeAuthToken(92, data);
            bytes.MergeChecksum(94);
            return bytes;
        }
    }
}
