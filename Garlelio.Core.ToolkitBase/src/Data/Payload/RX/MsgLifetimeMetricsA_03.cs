/*
 * Decodes a fixed 94-byte lifetime-metrics payload into the cache's LifetimeMetrics schema. Parse
 * rejects a null buffer or any other length and skips the update entirely while the schema's
 * DisableRefresh flag is set. Otherwise it writes, under the schema's lock, one start time, eight
 * 32-bit counters, a 16-bit session count and twelve recent-event times from fixed offsets, then
 * stamps CollectRxTime.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;

    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IMetricRegression"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    public class MsgLifetimeMetricsA_03
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.LifetimeMetricA_03;
        /// <summary>
        /// The layout fills exactly 94 bytes: reads begin at 8, the counters occupy 12-43, the
        /// 16-bit count 44-45, and twelve 4-byte times run from 46 to 93.
        /// </summary>
        internal const int MsgLength = 94;

        #endregion

        /// <summary>
        /// Parses the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="data">The data.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                // Update
                LifetimeMetricsSchema dev_lifetime = data.LifetimeMetrics;

                // For presentation, we want to avoid interruption to the GUI
                if (dev_lifetime.DisableRefresh)
                {
                    // Returning here drops the message silently: nothing is written, CollectRxTime
                    // keeps its old value and the caller gets no exception. The flag is read
                    // before the lock is taken.
                    return;
                }

                // There is no try/catch, so an exception from a converter propagates unchanged
                // after the fields assigned earlier in the block have already changed.
                lock (dev_lifetime.thisLock)
                {
                    dev_lifetime.FirstSyncTime = MsgConverter.ToDateTime(buffer, 8);
                    // BitConverter reads host byte order, so on a little-endian host byte 12 is
                    // the least significant byte of this counter.
                    dev_lifetime.Count_Startup = BitConverter.ToUInt32(buffer, 12);
                    dev_lifetime.Count_CriticalBattOk = BitConverter.ToUInt32(buffer, 16);
                    dev_lifetime.Count_ChargeOn = BitConverter.ToUInt32(buffer, 20);
                    dev_lifetime.Count_ChargeLimp = BitConverter.ToUInt32(buffer, 24);
                    dev_lifetime.Count_DischgOn = BitConverter.ToUInt32(buffer, 28);
                    dev_lifetime.Count_DischgLimp = BitConverter.ToUInt32(buffer, 32);
                    dev_lifetime.Count_HeatOn = BitConverter.ToUInt32(buffer, 36);
                    dev_lifetime.Count_CoolOn = BitConverter.ToUInt32(buffer, 40);
                    // This count takes only two bytes, unlike the four-byte counters above, which
                    // is why the time fields start at 46.
                    dev_lifetime.Count_DailySession = BitConverter.ToUInt16(buffer, 44);
                    dev_lifetime.RecentTime_CriticalOn = MsgConverter.ToDateTime(buffer, 46);
                    dev_lifetime.RecentTime_CriticalOff = MsgConverter.ToDateTime(buffer, 50);
                    dev_lifetime.RecentTime_ChargeOn = MsgConverter.ToDateTime(buffer, 54);
                    dev_lifetime.RecentTime_ChargeOff = MsgConverter.ToDateTime(buffer, 58);
                    dev_lifetime.RecentTime_ChargeLimp = MsgConverter.ToDateTime(buffer, 62);
                    dev_lifetime.RecentTime_DischgOn = MsgConverter.ToDateTime(buffer, 66);
                    dev_lifetime.RecentTime_DischgOff = MsgConverter.ToDateTime(buffer, 70);
                    dev_lifetime.RecentTime_DischgLimp = MsgConverter.ToDateTime(buffer, 74);
                    dev_lifetime.RecentTime_HeatOn = MsgConverter.ToDateTime(buffer, 78);
                    dev_lifetime.RecentTime_HeatOff = MsgConverter.ToDateTime(buffer, 82);
                    dev_lifetime.RecentTime_CoolOn = MsgConverter.ToDateTime(buffer, 86);
                    dev_lifetime.RecentTime_CoolOff = MsgConverter.ToDateTime(buffer, 90);
                    

                    // Collection tracking                
                    dev_lifetime.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
