/*
 * Decodes a fixed-length shunt metrics message into the cache's ShuntMetrics schema. The
 * two-argument Parse stamps the current time and delegates to the three-argument one, which checks
 * the buffer, skips disabled schemas, and writes all fields under the schema's lock so readers see
 * a consistent record.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Decodes current-shunt calibration history: SOC count flags, cycle count and five
    /// recalibration and save times.
    /// </summary>
    public class MsgShuntMetrics
    {
        internal const MsgTypes MsgType = MsgTypes.ShuntMetrics;
        /// <summary>
        /// Any buffer not exactly this long is rejected before the cache is touched.
        /// </summary>
        internal const int MsgLength = 32;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            // The receive time is local time, not UTC.
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null) throw new ArgumentNullException();
            // 32 bytes ends with the last 4-byte time at offset 28.
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            ShuntMetricsSchema schema = data.ShuntMetrics;

            // Returns before taking the lock, so every field stays unchanged, including the
            // receive time.
            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Both flags come from byte 9; byte 8 holds the setup version.
                schema.hasShuntSocCountLo = MsgConverter.ToBit(buffer, 9, BitPosition.Zero);
                schema.hasShuntSocCountHi = MsgConverter.ToBit(buffer, 9, BitPosition.One);

                // Bytes 10 and 11 are read in the machine's byte order.
                schema.ShuntSocCycles = BitConverter.ToUInt16(buffer, 10);

                schema.lastTimeAcculmSave = MsgConverter.ToDateTime(buffer, 12);
                schema.lastTimeSocLoRecal = MsgConverter.ToDateTime(buffer, 16);
                schema.lastTimeSocHiRecal = MsgConverter.ToDateTime(buffer, 20);
                schema.lastTimeSocCountLo = MsgConverter.ToDateTime(buffer, 24);
                schema.lastTimeSocCountHi = MsgConverter.ToDateTime(buffer, 28);

                schema.CollectRxTime = rxTime;
                schema.SetupVers = buffer[8];
            }
        }
    }
}
