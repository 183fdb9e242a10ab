using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

/// <summary>
/// 2024-04-02: MsgShuntStatus2 (i.e. MsgShuntStatusInfo_02)
/// is the enhanced version of MsgShuntStatusInfo_01.
/// - It has minor fact correction (fixed SoC confusion),
/// - It has nett accumulated count (added) which directly support ETTS.
///
/// The transducer chip firmware name this message as MsgShuntStatusInfo_02.
///     Literal constant CS_MSG_SHUNT_STATUS_2INFO_ID = 0x215E
/// But BTM app used a different name (older name space) as MsgShuntStatus2.
/// </summary>
public class MsgShuntStatus2
{
    /// <summary>
    /// This type uses the SHUNT_STATUS2_INFO message id in the enum.
    /// </summary>
    internal const MsgTypes MsgType = MsgTypes.SHUNT_STATUS2_INFO;

    internal const int MsgLength = 56;

    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            var target = data.ShuntStatus;
            lock (target.thisLock)
            {
                // The receive stamp is written before any decoding, so an exception from the float
                // conversions below still leaves the stamp updated.
                target.CollectRxTime2 = DateTime.Now;

                target.HasShuntLoSocRecal = BitConverter.ToBoolean(buffer, 8);
                target.HasShuntHiSocRecal = BitConverter.ToBoolean(buffer, 9);
                // The in-range flag is derived, not received: it is true only when neither
                // recalibration flag is set.
                target.HasShuntOkSocRange = !target.HasShuntLoSocRecal && !target.HasShuntHiSocRecal;

                target.SoC = MsgConverter.ToSoc(buffer, 10);

                target.Celcius = MsgConverter.ToCelcius(buffer, 11);

                // Bytes 12 to 23 are skipped; the capacity floats start at 24.
                target.NomCapacityToFull = (decimal)BitConverter.ToSingle(buffer, 24);
                target.NomCapacityToEmpty = (decimal)BitConverter.ToSingle(buffer, 28);

            }

            // This write takes place outside any lock, and bytes 40 to 55 are never read.
            var bank = data.ShuntMetrics.acculmNett;
            bank.value = BitConverter.ToInt64(buffer, 32);

        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
