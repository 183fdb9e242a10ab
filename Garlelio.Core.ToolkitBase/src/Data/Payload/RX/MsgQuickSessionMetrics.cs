/*
 * Splits a 25-byte quick-session metrics message across two schemas. Record counts and the latest
 * time go to SystemStatusSchema, while the interval and enable flag go to SystemSetupSchema. Each
 * group is written under its own schema's lock, and the status lock is taken twice, so a reader
 * may see new quick-session counts before the daily-session counts. There is no DisableRefresh
 * check.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgQuickSessionMetrics
    {
        internal const MsgTypes MsgType = MsgTypes.QuickSessionMetrics;
        internal const int MsgLength = 25;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            // Only failures inside this block are wrapped in ArgumentException; the null and
            // length checks above throw unwrapped.
            try
            {
                SystemStatusSchema status = data.SystemStatus;
                lock (status.thisLock)
                {
                    status.QuickSessRecentTime = MsgConverter.ToDateTime(buffer, 8);
                    status.QuickSessNumOfRecords = BitConverter.ToUInt16(buffer, 12);
                    status.QuickSessMaxNumOfRecords = BitConverter.ToUInt16(buffer, 14);
                }

                SystemSetupSchema setup = data.SystemSetup;
                lock (setup.thisLock)
                {
                    setup.QuickSessionInterval = BitConverter.ToUInt32(buffer, 16);
                    // This is a single byte, and any nonzero value reads as true.
                    setup.AllowQuickSession = BitConverter.ToBoolean(buffer, 20);
                }

                lock (status.thisLock)
                {
                    // The daily counts at 21–22 and 23–24 end on the message's last byte.
                    status.DailySessNumOfRecords = BitConverter.ToUInt16(buffer, 21);
                    status.DailySessMaxNumOfRecords = BitConverter.ToUInt16(buffer, 23);
                }
            }
            catch (Exception ex)
            {
                throw new ArgumentException(typeof(MsgQuickSessionMetrics).Name, ex);
            }
        }
    }
}
