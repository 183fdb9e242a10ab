/*
 * Decodes a 50-byte rapid-statistics payload into three cache sections: LiveCellStats,
 * CellGroupStatus and ShuntStatus. Each section is updated under its own thisLock, one after
 * another, so a reader may briefly see this message's cell stats next to shunt values from the
 * previous message. All three sections get the same timestamp, taken once before any lock. There
 * is no DisableRefresh check, so these sections are always overwritten.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgRapidStats
{
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        // The length is written inline rather than as a MsgLength constant; the last byte read is
        // 49, which makes 50.
        if (buffer.Length == 50)
        {
            var utcNow = DateTime.Now;
            {
                var target = data.LiveCellStats;
                lock (target.thisLock)
                {
                    // Voltages and bypass currents take two bytes each and temperatures take one,
                    // as the offsets show: 8 and 10 for volts, 14 and 15 for temperatures.
                    target.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, offset: 8);
                    target.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, offset: 10);
                    target.MinCellVolt_ID = buffer[12];
                    target.MaxCellVolt_ID = buffer[13];
                    target.MinCellTemp = MsgConverter.ToCelcius(buffer, offset: 14);
                    target.MaxCellTemp = MsgConverter.ToCelcius(buffer, offset: 15);
                    target.MinCellTemp_ID = buffer[16];
                    target.MaxCellTemp_ID = buffer[17];
                    target.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, offset: 18);
                    target.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, offset: 20);
                    target.MinBypassPWM_ID = buffer[22];
                    target.MaxBypassPWM_ID = buffer[23];
                    target.MinBypassTemp = MsgConverter.ToCelcius(buffer, offset: 24);
                    target.MaxBypassTemp = MsgConverter.ToCelcius(buffer, offset: 25);
                    target.MinBypassTemp_ID = buffer[26];
                    target.MaxBypassTemp_ID = buffer[27];
                    target.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, offset: 28);
                    target.AvgCellTemp = MsgConverter.ToCelcius(buffer, offset: 30);
                    target.NumOfCellsAboveInitalPWM = buffer[31];
                    target.NumOfCellsAboveFinalPWM = buffer[32];
                    target.NumOfCellsInBypass = buffer[33];
                    target.NumOfCellsOverdue = buffer[34];
                    target.NumOfCellsActive = buffer[35];
                    target.NumOfCells = buffer[36];

                    target.CollectRxTime = utcNow;
                }
            }
            {
                var target = data.CellGroupStatus;
                lock (target.thisLock)
                {
                    // These bytes also set CellGroupStatus.PollerMode and RxOpStatus_USN, which
                    // MsgStatusComms_01 writes too, so whichever message arrives last decides the
                    // value.
                    target.PollerMode = (CmuPollerModes)buffer[37];
                    target.TxOpStatus_NodeID = buffer[38];
                    target.RxOpStatus_NodeID = buffer[39];
                    target.RxOpStatus_USN = buffer[40];

                    target.CollectRxMisc = utcNow;
                }
            }
            {
                var target = data.ShuntStatus;
                lock (target.thisLock)
                {
                    target.Status = (ShuntStatuses)buffer[41];
                    target.Volt = MsgConverter.ToShuntVolt(buffer, 42, data);
                    // The float is scaled down by 1000, so a raw 2500.0 becomes 2.5. Casting a
                    // NaN, infinite or very large float to decimal throws OverflowException, which
                    // leaves this section partly updated, with Status and Volt already written.
                    target.Amp = (decimal)BitConverter.ToSingle(buffer, 44) / 1000M;
                    target.RxCmdTicks = buffer[48];
                    target.TxCmdTicks = buffer[49];

                    target.CollectRxTime1 = utcNow;
                }
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
