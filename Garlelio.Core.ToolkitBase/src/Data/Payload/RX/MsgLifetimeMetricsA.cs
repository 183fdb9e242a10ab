/*
 * Decodes a 95-byte lifetime metrics packet into the cache's LifetimeMetrics record. The packet
 * holds a first-sync time, eight 32-bit event counters, a 16-bit daily session count, twelve
 * recent on/off/limp timestamps and a setup version byte. The whole record is overwritten under
 * its lock unless DisableRefresh is set, in which case a correctly sized packet is dropped without
 * error. The two-argument Parse only supplies DateTime.Now as the receive time.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgLifetimeMetricsA
    {
        internal const MsgTypes MsgType = MsgTypes.LifetimeMetricA;
        internal const int MsgLength = 95;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            MsgLifetimeMetricsA.Parse(buffer, data, rxTime);
        }

        /// <summary>
        /// A null buffer throws ArgumentNullException, and any length other than 95 throws
        /// ArgumentOutOfRangeException. Both checks come before DisableRefresh, so a malformed
        /// packet throws even while refresh is disabled.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
                throw new ArgumentNullException();

            if (buffer.Length == MsgLifetimeMetricsA.MsgLength)
            {
                Schema.LifetimeMetricsSchema liveData = data.LifetimeMetrics;

                // DisableRefresh is read outside the lock, so its value can change between this
                // check and the writes below.
                if (liveData.DisableRefresh)
                    return;
                lock (liveData.thisLock)
                {
                    // Deserialize the packet for this Class.
                    liveData.FirstSyncTime = MsgConverter.ToDateTime(buffer, 8);
                    // The eight counters step by four bytes from offset 12 to 40, so each one
                    // spans 4 bytes and the last ends at 43.
                    liveData.Count_Startup = BitConverter.ToUInt32(buffer, 12);
                    liveData.Count_CriticalBattOk = BitConverter.ToUInt32(buffer, 16);
                    liveData.Count_ChargeOn = BitConverter.ToUInt32(buffer, 20);
                    liveData.Count_ChargeLimp = BitConverter.ToUInt32(buffer, 24);
                    liveData.Count_DischgOn = BitConverter.ToUInt32(buffer, 28);
                    liveData.Count_DischgLimp = BitConverter.ToUInt32(buffer, 32);
                    liveData.Count_HeatOn = BitConverter.ToUInt32(buffer, 36);
                    liveData.Count_CoolOn = BitConverter.ToUInt32(buffer, 40);
                    // The daily session count is only two bytes wide, which is why the first
                    // timestamp starts at 46 rather than 48.
                    liveData.Count_DailySession = BitConverter.ToUInt16(buffer, 44);
                    // The timestamps sit four bytes apart from 46 to 90. 46 + 12 × 4 = 94, which
                    // leaves byte 94, the last of the 95, for SetupVers.
                    liveData.RecentTime_CriticalOn = MsgConverter.ToDateTime(buffer, 46);
                    liveData.RecentTime_CriticalOff = MsgConverter.ToDateTime(buffer, 50);
                    liveData.RecentTime_ChargeOn = MsgConverter.ToDateTime(buffer, 54);
                    liveData.RecentTime_ChargeOff = MsgConverter.ToDateTime(buffer, 58);
                    liveData.RecentTime_ChargeLimp = MsgConverter.ToDateTime(buffer, 62);
                    liveData.RecentTime_DischgOn = MsgConverter.ToDateTime(buffer, 66);
                    liveData.RecentTime_DischgOff = MsgConverter.ToDateTime(buffer, 70);
                    liveData.RecentTime_DischgLimp = MsgConverter.ToDateTime(buffer, 74);
                    liveData.RecentTime_HeatOn = MsgConverter.ToDateTime(buffer, 78);
                    liveData.RecentTime_HeatOff = MsgConverter.ToDateTime(buffer, 82);
                    liveData.RecentTime_CoolOn = MsgConverter.ToDateTime(buffer, 86);
                    liveData.RecentTime_CoolOff = MsgConverter.ToDateTime(buffer, 90);
                    // The receive time is written inside the lock together with the decoded
                    // fields, so a reader taking the same lock sees both from the same packet.
                    liveData.CollectRxTime = rxTime;
                    liveData.SetupVers = (byte)buffer[94];
                }
            }
            else
                throw new ArgumentOutOfRangeException();
        }
    }
}
