/*
 * Decodes a fixed 115-byte lifetime-metrics payload into the LifetimeMetrics section of the shared
 * data cache. Parse throws on a null buffer or on any other length. If that section has
 * DisableRefresh set, it returns without changing anything. Otherwise it copies every counter and
 * timestamp while holding the section's thisLock, so a reader taking the same lock sees one
 * message's values together rather than a mix of two messages.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgLifetimeMetrics_02
{
    internal const MsgTypes MsgType = MsgTypes.LifetimeMetric_02;

    /// <summary>
    /// Must equal the exact byte count: the last field is a timestamp at offset 111 that fills
    /// bytes 111 to 114, so the payload ends at 115.
    /// </summary>
    internal const int MsgLength = 115;

    /// <summary>
    /// Ref: Spec/BtmData/BtmLifetimeMetrics.md
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            var target = data.LifetimeMetrics;
            // The check runs before locking, and a message that arrives while refresh is disabled
            // is dropped rather than kept for later.
            if (target.DisableRefresh)
            {
                //  do nothing.
                return;
            }

            lock (target.thisLock)
            {
                // Decoding starts at offset 8, so bytes 0 to 7 are never read here; each timestamp
                // occupies a 4-byte slot, as the offsets step by 4.
                target.FirstSyncTime = MsgConverter.ToDateTime(buffer, 8);
                target.Count_Startup = BitConverter.ToUInt32(buffer, 12);
                target.Count_CriticalBattOk = BitConverter.ToUInt32(buffer, 16);
                target.Count_ChargeOn = BitConverter.ToUInt32(buffer, 20);
                target.Count_ChargeLimp = BitConverter.ToUInt32(buffer, 24);
                target.Count_DischgOn = BitConverter.ToUInt32(buffer, 28);
                target.Count_DischgLimp = BitConverter.ToUInt32(buffer, 32);
                target.Count_HeatOn = BitConverter.ToUInt32(buffer, 36);
                target.Count_CoolOn = BitConverter.ToUInt32(buffer, 40);
                // Only this counter is 16-bit, at bytes 44 and 45, which is why the timestamps
                // start at 46 rather than 48.
                target.Count_DailySession = BitConverter.ToUInt16(buffer, 44);

                target.RecentTime_CriticalOn = MsgConverter.ToDateTime(buffer, 46);
                target.RecentTime_CriticalOff = MsgConverter.ToDateTime(buffer, 50);
                target.RecentTime_ChargeOn = MsgConverter.ToDateTime(buffer, 54);
                target.RecentTime_ChargeOff = MsgConverter.ToDateTime(buffer, 58);
                target.RecentTime_ChargeLimp = MsgConverter.ToDateTime(buffer, 62);
                target.RecentTime_DischgOn = MsgConverter.ToDateTime(buffer, 66);
                target.RecentTime_DischgOff = MsgConverter.ToDateTime(buffer, 70);
                target.RecentTime_DischgLimp = MsgConverter.ToDateTime(buffer, 74);
                target.RecentTime_HeatOn = MsgConverter.ToDateTime(buffer, 78);
                target.RecentTime_HeatOff = MsgConverter.ToDateTime(buffer, 82);
                target.RecentTime_CoolOn = MsgConverter.ToDateTime(buffer, 86);
                target.RecentTime_CoolOff = MsgConverter.ToDateTime(buffer, 90);
                target.RecentTime_BypassInitial = MsgConverter.ToDateTime(buffer, 94);
                target.RecentTime_BypassComplete = MsgConverter.ToDateTime(buffer, 98);
                target.RecentTime_BypassTest = MsgConverter.ToDateTime(buffer, 102);
                // A single byte cast straight to the enum; C# does not range-check such casts, so
                // an undefined code is stored as is. This one byte also shifts the remaining
                // timestamps to the odd offsets 107 and 111.
                target.BypassOutcome = (BypassTestOutcomes)buffer[106];
                target.RecentTime_WizardSetup = MsgConverter.ToDateTime(buffer, 107);
                target.RecentTime_BypassExtra = MsgConverter.ToDateTime(buffer, 111);

                target.CollectRxTime = DateTime.Now;
                target.CollectRxTime2 = DateTime.Now;
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
