/*
 * Decodes a fixed 104-byte lifetime-metrics message into the shared LifetimeMetricsSchema held by
 * the data cache. The two-argument Parse stamps the local clock and hands off to the
 * three-argument overload. That overload checks the length, honours the schema's DisableRefresh
 * flag, and then writes every field under the schema's lock so readers never see a half-updated
 * record. Bytes 0–7 are not read; the decoded body runs from offset 8 to 103.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgLifetimeMetricsB
    {
        internal const MsgTypes MsgType = MsgTypes.LifetimeMetricB;
        internal const int MsgLength = 104;

        /// <summary>
        /// Captures DateTime.Now, which is local time, as the receive time. A caller that needs a
        /// different receive time uses the other overload.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null) throw new ArgumentNullException();
            // Only an exact length is accepted because every offset below is fixed; the last read,
            // a 4-byte timestamp at offset 100, ends on byte 103.
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            LifetimeMetricsSchema schema = data.LifetimeMetrics;

            // When refresh is disabled the message is dropped silently, with no field or receive
            // time touched.
            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // In this message byte 8 holds the outcome and byte 9 the setup version, the
                // reverse of the setup messages; the enum cast does not check that the value is
                // defined.
                schema.BypassOutcome = (BypassTestOutcomes)buffer[8];
                schema.RecentTime_BypassInitial = MsgConverter.ToDateTime(buffer, 12);
                schema.RecentTime_BypassComplete = MsgConverter.ToDateTime(buffer, 16);
                schema.RecentTime_BypassTest = MsgConverter.ToDateTime(buffer, 20);
                schema.RecentTime_WizardSetup = MsgConverter.ToDateTime(buffer, 24);
                schema.RecentTime_BypassExtra = MsgConverter.ToDateTime(buffer, 28);

                // Six 12-byte groups follow, each a UInt32 count then on and off timestamps,
                // starting at 32, 44, 56, 68, 80 and 92; BitConverter reads in the host's byte
                // order.
                schema.Count_SocLimit1On = BitConverter.ToUInt32(buffer, 32);
                schema.RecentTime_SocLimit1On = MsgConverter.ToDateTime(buffer, 36);
                schema.RecentTime_SocLimit1Off = MsgConverter.ToDateTime(buffer, 40);

                schema.Count_SocLimit2On = BitConverter.ToUInt32(buffer, 44);
                schema.RecentTime_SocLimit2On = MsgConverter.ToDateTime(buffer, 48);
                schema.RecentTime_SocLimit2Off = MsgConverter.ToDateTime(buffer, 52);

                schema.Count_SocLimit3On = BitConverter.ToUInt32(buffer, 56);
                schema.RecentTime_SocLimit3On = MsgConverter.ToDateTime(buffer, 60);
                schema.RecentTime_SocLimit3Off = MsgConverter.ToDateTime(buffer, 64);

                schema.Count_SocLimit4On = BitConverter.ToUInt32(buffer, 68);
                schema.RecentTime_SocLimit4On = MsgConverter.ToDateTime(buffer, 72);
                schema.RecentTime_SocLimit4Off = MsgConverter.ToDateTime(buffer, 76);

                schema.Count_AltChargeOn = BitConverter.ToUInt32(buffer, 80);
                schema.RecentTime_AltChargeOn = MsgConverter.ToDateTime(buffer, 84);
                schema.RecentTime_AltChargeOff = MsgConverter.ToDateTime(buffer, 88);

                schema.Count_AltDischgOn = BitConverter.ToUInt32(buffer, 92);
                schema.RecentTime_AltDischgOn = MsgConverter.ToDateTime(buffer, 96);
                schema.RecentTime_AltDischgOff = MsgConverter.ToDateTime(buffer, 100);

                // This message writes CollectRxTime2, not CollectRxTime.
                schema.CollectRxTime2 = rxTime;
                schema.SetupVers = buffer[9];
            }
        }
    }
}
