/*
 * Decodes the 66-byte slow status message into the shared data cache, spreading its fields over
 * the system status, shunt status and shunt metrics schemas. The two-argument Parse stamps the
 * current time and hands it to the three-argument form, which validates the buffer and then writes
 * each schema under that schema's own lock. Locks are taken one after another and each is released
 * before the next, so no two schema locks are ever held together.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// System status slow messages coming from BMS Controller at 0.5 Hz
    /// Parses bytes array of length 66 bytes & 
    /// provides accessor methods to the different used elements
    /// </summary>
    public class MsgStatusSlow
    {
        internal const MsgTypes MsgType = MsgTypes.StatusSlowInfo; // RX message type id
        internal const int MsgLength = 66;
        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            MsgStatusSlow.Parse(buffer, data, rxTime);
        }
        /// <summary>
        /// A null buffer throws ArgumentNullException and any length other than 66 throws
        /// ArgumentOutOfRangeException, both before any schema is touched.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                SystemStatusSchema sys = data.SystemStatus;
                lock (sys.thisLock)
                {
                    sys.StartupTime = MsgConverter.ToDateTime(buffer, 8);
                    sys.DailySessNumOfRecords = BitConverter.ToUInt16(buffer, 12);
                    sys.DailySessMaxNumOfRecords = BitConverter.ToUInt16(buffer, 14);
                    sys.QuickSessRecentTime = MsgConverter.ToDateTime(buffer, 16);
                    sys.QuickSessNumOfRecords = BitConverter.ToUInt16(buffer, 20);
                    sys.QuickSessMaxNumOfRecords = BitConverter.ToUInt16(buffer, 22);
                    // Byte 24 is a flag byte: bits zero to four each become one boolean, and
                    // higher bits are not read.
                    sys.ProcessControl = MsgConverter.ToBit(buffer, 24, BitPosition.Zero);
                    sys.IsInitialStartup = MsgConverter.ToBit(buffer, 24, BitPosition.One);
                    sys.IgnoreWhenCellsOverdue = MsgConverter.ToBit(buffer, 24, BitPosition.Two);
                    sys.IgnoreWhenShuntsOverdue = MsgConverter.ToBit(buffer, 24, BitPosition.Three);
                    sys.MonitoringEnabled = MsgConverter.ToBit(buffer, 24, BitPosition.Four);
                    sys.CollectRxMisc = rxTime;
                }
                ShuntStatusSchema shu = data.ShuntStatus;
                lock (shu.thisLock)
                {
                    // The four-byte float at offset 26 is widened to decimal; no shunt timestamp
                    // is set in this block, only in the later shunt block.
                    shu.NomCapacityToEmpty = (decimal)(BitConverter.ToSingle(buffer, 26));
                }
                ShuntMetricsSchema met = data.ShuntMetrics;
                lock (met.thisLock)
                {
                    // The eight-byte signed value at offsets 30 to 37 is stored raw, with no
                    // scaling.
                    met.acculmNett.value = (BitConverter.ToInt64(buffer, 30));
                    met.CollectRxMisc = rxTime;
                }
                // A second pass over the shunt schema picks up the identity fields; the two
                // eight-byte text fields at 50 and 58 end exactly at byte 65, the last byte of the
                // message.
                lock (shu.thisLock)
                {
                    shu.SerialNo = BitConverter.ToUInt32(buffer, 38);
                    shu.ManuCode = BitConverter.ToUInt32(buffer, 42);
                    shu.PartNum = BitConverter.ToUInt16(buffer, 46);
                    shu.VersCode = BitConverter.ToUInt16(buffer, 48);
                    shu.Pns1 = MsgConverter.ToCleanString(buffer, 50, 8);
                    shu.Pns2 = MsgConverter.ToCleanString(buffer, 58, 8);
                    shu.CollectRxTime2 = rxTime;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
