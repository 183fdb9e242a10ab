/*
 * Decodes a fixed 62-byte remote-status message into the data cache's ControlRemoteStatus entry.
 * Unlike the setup parsers it has no DisableRefresh check, so every valid buffer overwrites the
 * entry under its lock. The two-argument Parse stamps local DateTime.Now as the receive time.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlRemoteStatus
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.RemoteStatusInfo;
    internal const int MsgLength = 62;

    #endregion
    #region Methods

    public static void Parse(byte[] buffer, IDataCache data)
    {
        var time = DateTime.Now;
        Parse(buffer, data, time);
    }

    public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length != MsgLength)
        {
            throw new ArgumentOutOfRangeException();
        }

        var value = data.ControlRemoteStatus;
        lock (value.thisLock)
        {
            // Three single-byte counters sit at 8, 9 and 10. The one-byte charge temperature at 11
            // then comes before the two-byte charge fields.
            value.RxStatusTicks = buffer[8];
            value.RxUnknownTicks = buffer[9];
            value.TxCmdTicks = buffer[10];
            value.Charge_ActualCelcius = MsgConverter.ToCelcius(buffer, 11);
            value.Charge_TargetVolt = BitConverter.ToUInt16(buffer, 12);
            value.Charge_TargetAmp = BitConverter.ToUInt16(buffer, 14);
            value.Charge_TargetVA = BitConverter.ToUInt16(buffer, 16);
            value.Charge_ActualVolt = BitConverter.ToUInt16(buffer, 18);
            value.Charge_ActualAmp = BitConverter.ToUInt16(buffer, 20);
            value.Charge_ActualVA = BitConverter.ToUInt16(buffer, 22);
            value.Charge_ActualFlag1 = BitConverter.ToUInt32(buffer, 24);
            value.Charge_ActualFlag2 = BitConverter.ToUInt32(buffer, 28);
            value.Charge_ActualRxTime = MsgConverter.ToDateTime(buffer, 32);
            // The discharge block repeats the charge layout shifted by 26 bytes. Temperature 11
            // becomes 37, target volts 12 becomes 38, flags 24 and 28 become 50 and 54, and
            // timestamp 32 becomes 58.
            value.Discharge_ActualCelcius = MsgConverter.ToCelcius(buffer, 37);
            value.Discharge_TargetVolt = BitConverter.ToUInt16(buffer, 38);
            value.Discharge_TargetAmp = BitConverter.ToUInt16(buffer, 40);
            value.Discharge_TargetVA = BitConverter.ToUInt16(buffer, 42);
            value.Discharge_ActualVolt = BitConverter.ToUInt16(buffer, 44);
            value.Discharge_ActualAmp = BitConverter.ToUInt16(buffer, 46);
            value.Discharge_ActualVA = BitConverter.ToUInt16(buffer, 48);
            value.Discharge_ActualFlag1 = BitConverter.ToUInt32(buffer, 50);
            value.Discharge_ActualFlag2 = BitConverter.ToUInt32(buffer, 54);
            value.Discharge_ActualRxTime = MsgConverter.ToDateTime(buffer, 58);
            value.CollectRxTime = rxTime;
            // The arguments 8 and 54 (62 - 8) match the span from byte 8 to the end of the buffer.
            // The result is stored here and not compared against anything.
            value.PayloadCRC16 = MsgConverter.ToPayloadCRC16(buffer, 8, MsgLength - 8);
        }
    }

    #endregion
}
