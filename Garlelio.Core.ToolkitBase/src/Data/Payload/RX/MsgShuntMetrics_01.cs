/*
 * Decodes a 76-byte shunt-metrics payload. The first part goes into ShuntMetrics and the rest into
 * ShuntStatus, each under its own lock, and both are stamped with one shared time. The
 * DisableRefresh check on ShuntMetrics returns from the whole method, so when it is set the
 * ShuntStatus fields in the same message are skipped as well.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgShuntMetrics_01
{
    internal const MsgTypes MsgType = MsgTypes.ShuntMetrics_01;

    /// <summary>
    /// The last fields are two 8-byte strings at offsets 60 and 68, which end at 76.
    /// </summary>
    internal const int MsgLength = 76;

    /// <summary>
    /// Ref: Spec/Shunt/ShuntMetrics.md
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            var utcNow = DateTime.Now;
            {
                var target = data.ShuntMetrics;
                if (target.DisableRefresh)
                {
                    //  do nothing.
                    return;
                }

                lock (target.thisLock)
                {
                    // The offsets follow the field sizes: a 2-byte cycle count at 8, then five
                    // 4-byte timestamps from 10 to 29, then two flag bytes at 30 and 31.
                    target.ShuntSocCycles = BitConverter.ToUInt16(buffer, 8);
                    target.lastTimeAcculmSave = MsgConverter.ToDateTime(buffer, 10);
                    target.lastTimeSocLoRecal = MsgConverter.ToDateTime(buffer, 14);
                    target.lastTimeSocHiRecal = MsgConverter.ToDateTime(buffer, 18);
                    target.lastTimeSocCountLo = MsgConverter.ToDateTime(buffer, 22);
                    target.lastTimeSocCountHi = MsgConverter.ToDateTime(buffer, 26);
                    // BitConverter.ToBoolean treats any nonzero byte as true.
                    target.hasShuntSocCountLo = BitConverter.ToBoolean(buffer, 30);
                    target.hasShuntSocCountHi = BitConverter.ToBoolean(buffer, 31);

                    target.CollectRxTime = utcNow;
                }
            }
            {
                var target = data.ShuntStatus;
                lock (target.thisLock)
                {
                    target.EstDurationToFullmins = BitConverter.ToUInt16(buffer, 32);
                    target.EstDurationToEmptymins = BitConverter.ToUInt16(buffer, 34);
                    // Converting the float to decimal throws OverflowException for NaN, infinity
                    // or values beyond decimal's range, and the remaining ShuntStatus fields are
                    // then not written.
                    target.RecentCharge_mAhAvg = (decimal)BitConverter.ToSingle(buffer, 36);
                    target.RecentDischg_mAhAvg = (decimal)BitConverter.ToSingle(buffer, 40);
                    target.RecentNett_mAh = (decimal)BitConverter.ToSingle(buffer, 44);
                    target.SerialNo = BitConverter.ToUInt32(buffer, 48);
                    target.ManuCode = BitConverter.ToUInt32(buffer, 52);
                    target.PartNum = BitConverter.ToUInt16(buffer, 56);
                    target.VersCode = BitConverter.ToUInt16(buffer, 58);
                    target.Pns1 = MsgConverter.ToCleanString(buffer, offset: 60, length: 8);
                    target.Pns2 = MsgConverter.ToCleanString(buffer, offset: 68, length: 8);

                    // MsgShuntStatus2 also stamps CollectRxTime2 on ShuntStatus, so this time
                    // reflects whichever of the two messages arrived last.
                    target.CollectRxTime2 = utcNow;
                }
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
