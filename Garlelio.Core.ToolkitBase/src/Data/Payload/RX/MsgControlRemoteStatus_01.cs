/*
 * Decodes a 46-byte remote status message into the cache's ControlRemoteStatus schema under its
 * lock. For charge, it reads target and actual volt, amp and VA values plus a temperature, a flag
 * word and a received time; it then reads the same set for discharge. Several counters and
 * secondary flags are reset to zero on every parse, and a payload checksum value is taken from the
 * decoded region. Unlike the setup parsers, it has no DisableRefresh check, so every message of
 * the right length overwrites the status.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlRemoteStatus_01 class. </summary>
    public class MsgControlRemoteStatus_01
    {
        internal const MsgTypes MsgType = MsgTypes.RemoteStatusInfo_01;
        internal const int MsgLength = 46;

        /// <summary>   Parses. </summary>
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">  Thrown when one or more arguments are outside
        ///                                                 the required range. </exception>
        /// <param name="buffer">   The buffer. </param>
        /// <param name="data">     The data. </param>
        public static void Parse(
            byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }


            // Any length other than 46, including zero, throws ArgumentOutOfRangeException without
            // touching the cache.
            if (buffer.Length == MsgLength)
            {
                var status = data.ControlRemoteStatus;
                lock (status.thisLock)
                {
                    status.Charge_TargetVolt = BitConverter.ToUInt16(buffer, 8);
                    status.Charge_TargetAmp = BitConverter.ToUInt16(buffer, 10);
                    status.Charge_TargetVA = BitConverter.ToUInt16(buffer, 12);
                    status.Charge_ActualVolt = BitConverter.ToUInt16(buffer, 14);
                    status.Charge_ActualAmp = BitConverter.ToUInt16(buffer, 16);
                    status.Charge_ActualVA = BitConverter.ToUInt16(buffer, 18);
                    // The temperature takes one byte at 20, so the flag word starts at 21 and the
                    // received time at 23. The discharge half repeats this 19-byte pattern from
                    // offset 27 to 45.
                    status.Charge_ActualCelcius = MsgConverter.ToCelcius(buffer, 20);
                    status.Charge_ActualFlag1 = BitConverter.ToUInt16(buffer, 21);
                    status.Charge_ActualRxTime = MsgConverter.ToDateTime(buffer, 23);

                    status.Discharge_TargetVolt = BitConverter.ToUInt16(buffer, 27);
                    status.Discharge_TargetAmp = BitConverter.ToUInt16(buffer, 29);
                    status.Discharge_TargetVA = BitConverter.ToUInt16(buffer, 31);
                    status.Discharge_ActualVolt = BitConverter.ToUInt16(buffer, 33);
                    status.Discharge_ActualAmp = BitConverter.ToUInt16(buffer, 35);
                    status.Discharge_ActualVA = BitConverter.ToUInt16(buffer, 37);
                    status.Discharge_ActualCelcius = MsgConverter.ToCelcius(buffer, 39);
                    status.Discharge_ActualFlag1 = BitConverter.ToUInt16(buffer, 40);
                    status.Discharge_ActualRxTime = MsgConverter.ToDateTime(buffer, 42);
                    status.Discharge_ActualFlag2 = 0;

                    status.Charge_ActualFlag2 = 0;
                    // The Flag2 values and the tick counters do not come from this message; they
                    // are cleared to 0 on each parse rather than kept from earlier updates.
                    status.RxStatusTicks = 0;
                    status.RxUnknownTicks = 0;
                    status.TxCmdTicks = 0;
                    // CollectRxTime is the local time of decoding. It is separate from
                    // Charge_ActualRxTime and Discharge_ActualRxTime, which are read from the
                    // message.
                    status.CollectRxTime = DateTime.Now;

                    // The arguments are offset 8 and 38. Since 8 + 38 = 46, the full MsgLength, if
                    // 38 is a byte count the span covers every byte after the first 8, which no
                    // field reads.
                    status.PayloadCRC16 = MsgConverter.ToPayloadCRC16(buffer, 8, 38);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
