/*
 * Decodes a fixed 107-byte lifetime-metrics payload into the cache's LifetimeMetrics schema. Its
 * first 94 bytes follow the same layout as MsgLifetimeMetricsA_03, and it adds three bypass times
 * and a bypass outcome byte. Parse rejects a null buffer or a wrong length and returns without
 * writing while DisableRefresh is set. Otherwise it fills every field under the schema's lock,
 * then stamps both collection times.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IMetricRegression"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    public class MsgLifetimeMetrics_01
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.LifetimeMetric_01;
        /// <summary>
        /// The outcome byte at 106 is the last field read, so 107 is the only accepted length; a
        /// 94-byte buffer in the shorter layout is rejected here.
        /// </summary>
        internal const int MsgLength = 107;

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

            // Buffer length is checked before data is touched; a null data then fails with
            // NullReferenceException when its LifetimeMetrics is read.
            if (buffer.Length == MsgLength)
            {
                // Update
                LifetimeMetricsSchema dev_lifetime = data.LifetimeMetrics;

                // For presentation, we want to avoid interruption to the GUI
                if (dev_lifetime.DisableRefresh)
                {
                    // While DisableRefresh is set, the message is dropped without error and
                    // neither collection time moves.
                    return;
                }

                // Converter exceptions are not caught, so a bad field leaves the fields written
                // before it updated and the rest unchanged.
                lock (dev_lifetime.thisLock)
                {
                    dev_lifetime.FirstSyncTime = MsgConverter.ToDateTime(buffer, 8);
                    dev_lifetime.Count_Startup = BitConverter.ToUInt32(buffer, 12);
                    dev_lifetime.Count_CriticalBattOk = BitConverter.ToUInt32(buffer, 16);
                    dev_lifetime.Count_ChargeOn = BitConverter.ToUInt32(buffer, 20);
                    dev_lifetime.Count_ChargeLimp = BitConverter.ToUInt32(buffer, 24);
                    dev_lifetime.Count_DischgOn = BitConverter.ToUInt32(buffer, 28);
                    dev_lifetime.Count_DischgLimp = BitConverter.ToUInt32(buffer, 32);
                    dev_lifetime.Count_HeatOn = BitConverter.ToUInt32(buffer, 36);
                    dev_lifetime.Count_CoolOn = BitConverter.ToUInt32(buffer, 40);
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
                    // The three bypass times continue the 4-byte time sequence at 94, 98 and 102;
                    // the 94-byte variant leaves these fields untouched.
                    dev_lifetime.RecentTime_BypassInitial = MsgConverter.ToDateTime(buffer, 94);
                    dev_lifetime.RecentTime_BypassComplete = MsgConverter.ToDateTime(buffer, 98);
                    dev_lifetime.RecentTime_BypassTest = MsgConverter.ToDateTime(buffer, 102);

                    // The byte is cast straight to the enum, so a value with no named member is
                    // stored as that number without error.
                    dev_lifetime.BypassOutcome = (BypassTestOutcomes)buffer[106];

                    // Collection tracking                
                    dev_lifetime.CollectRxTime = DateTime.Now;
                    // Each DateTime.Now call reads the clock separately, so the two stamps can
                    // differ by a few ticks.
                    dev_lifetime.CollectRxTime2 = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
