/*
 * Decodes a fixed-length charge event log message and stores it in a shared data cache. Parse
 * checks the length and has ParseBuffer decode every field at fixed byte offsets into a fresh
 * record. It then copies that record into the cache's recent charge log under the log's lock,
 * stamps the receive time and raises the warning event. Mapper takes a record that is already
 * decoded and spreads its fields over nine live status sections of the cache, each under that
 * section's own lock. Parse does not call Mapper, so the live sections change only when a record
 * is passed to Mapper directly.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

/// <summary>
/// Decodes the 79-byte charge event log message and keeps the latest copy as the cache's recent
/// charge log.
/// </summary>
public class MsgEventLogCharge
{
    internal const MsgTypes MsgType = MsgTypes.EventLog_Charge;
    /// <summary>
    /// Both Parse and ParseBuffer require exactly this length. The last byte read is at offset 78,
    /// which is the final byte of a 79-byte buffer.
    /// </summary>
    internal const int MsgLength = 79;

    /// <summary>
    /// Stamps the message with the local clock at the moment of the call. A caller that captured
    /// the arrival time earlier can pass it to the three-argument overload instead.
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        // The time is taken before decoding starts, so the time spent parsing does not shift the
        // stamp.
        DateTime rxTime = DateTime.Now;
        Parse(buffer, data, rxTime);
    }

    /// <summary>
    /// Unlike ParseBuffer, this overload does nothing for a wrong-length buffer, so the warning
    /// event is raised only for a full message.
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
    {
        // The null check comes before the length check, so a null buffer throws instead of being
        // ignored. The exception carries no parameter name.
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        // ParseBuffer would throw ArgumentOutOfRangeException for any other length, so this check
        // is what lets Parse drop such buffers silently.
        if (buffer.Length == MsgLength)
        {
            // Parse into buffer.
            IEventLogChargeSchema eventLogChargeTemp = MsgEventLogCharge.ParseBuffer(buffer, data);
            // The temporary record is decoded outside the lock, so the lock is held only while
            // copying.
            EventLogChargeSchema eventLogCharge = data.RecentLogCharge;
            lock (eventLogCharge.thisLock)
            {
                eventLogCharge.Copy(eventLogChargeTemp);
                // Setting the time after Copy means the stored receive time is always rxTime,
                // whatever Copy does with that field.
                eventLogCharge.CollectRxTime = rxTime;
            }

            // Subscribers are notified after the lock is released, so their handlers can read the
            // recent log without blocking.
            data.Subscriptions.OnEventLog_Warning();
        }
    }

    /// <summary>
    /// Decodes the charge log fields into a new record without touching the cache; the cache
    /// argument is used only for the shunt voltage conversion.
    /// </summary>
    public static IEventLogChargeSchema ParseBuffer(byte[] buffer, IDataCache data)
    {
        // The record is created before validation. If either check throws, the record is simply
        // discarded.
        EventLogChargeSchema results = new EventLogChargeSchema();

        if (buffer == null)
        {
            // This check runs before any byte is read, and the length check below does the same. A
            // short buffer therefore fails with one of these exceptions rather than partway
            // through decoding.
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            // Parse Payload.
            results.DeviceTime = MsgConverter.ToDateTime(buffer, 8);
            // The cell voltages are two bytes each, at offsets 12 and 14, followed by one-byte
            // cell IDs at 16 and 17.
            results.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
            results.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
            results.MinCellVolt_ID = buffer[16];
            results.MaxCellVolt_ID = buffer[17];
            // Temperatures take one byte each, while voltages and currents take two, which is why
            // the offsets step by one here.
            results.MinCellTemp = MsgConverter.ToCelcius(buffer, 18);
            results.MaxCellTemp = MsgConverter.ToCelcius(buffer, 19);
            results.MinCellTemp_ID = buffer[20];
            results.MaxCellTemp_ID = buffer[21];
            // The bypass currents are two bytes each, at offsets 22 and 24, which is why the IDs
            // that follow start at 26.
            results.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 22);
            results.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 24);
            results.MinBypassPWM_ID = buffer[26];
            results.MaxBypassPWM_ID = buffer[27];
            results.MinBypassTemp = MsgConverter.ToCelcius(buffer, 28);
            results.MaxBypassTemp = MsgConverter.ToCelcius(buffer, 29);
            results.MinBypassTemp_ID = buffer[30];
            results.MaxBypassTemp_ID = buffer[31];
            // The average voltage takes two bytes at offset 32 and the average temperature one
            // byte at offset 34, so the cell counts occupy offsets 35 to 37.
            results.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 32);
            results.AvgCellTemp = MsgConverter.ToCelcius(buffer, 34);
            results.NumOfCellsInBypass = buffer[35];
            results.NumOfCellsActive = buffer[36];
            results.NumOfCells = buffer[37];
            // These floats are cast to decimal; a NaN or infinite value, or one beyond decimal's
            // range, throws an OverflowException.
            results.MinBypassSession = (decimal)BitConverter.ToSingle(buffer, 38);
            results.MaxBypassSession = (decimal)BitConverter.ToSingle(buffer, 42);
            results.MinBypassSession_ID = buffer[46];
            results.MaxBypassSession_ID = buffer[47];
            // Only the shunt voltage conversion takes the cache. If the cache state it reads
            // changes, the same bytes decode to a different voltage.
            results.Shunt_Volt = MsgConverter.ToShuntVolt(buffer, 48, data);
            // The raw float is in milliamps, so a raw value of 12500.0 becomes 12.5 A.
            results.Shunt_Amp = (decimal)BitConverter.ToSingle(buffer, 50) / 1000M;
            // The shunt voltage takes two bytes at 48 and the shunt current float takes 50 to 53,
            // so the state of charge starts at 54.
            results.Shunt_SocHiRes = MsgConverter.ToSocHiRes(buffer, 54);
            // The charge and discharge targets are kept as raw 16-bit values with no unit scaling.
            results.Charge_TargetVolt = BitConverter.ToUInt16(buffer, 56);
            results.Charge_TargetAmp = BitConverter.ToUInt16(buffer, 58);
            results.Dischg_TargetVolt = BitConverter.ToUInt16(buffer, 60);
            results.Dischg_TargetAmp = BitConverter.ToUInt16(buffer, 62);
            // The supply voltage takes offsets 64 and 65, and the one-byte ambient temperature
            // follows at 66.
            results.SupplyVolt = MsgConverter.ToSupplyV(buffer, 64);
            results.AmbientTemp = MsgConverter.ToCelcius(buffer, 66);
            results.NumOfCellsAboveInitalPWM = buffer[67];
            results.NumOfCellsAboveFinalPWM = buffer[68];
            // The power-rate bytes are cast to the enum without checking, so a byte with no
            // matching member is kept as an undefined enum value.
            results.PowerRateState = (PlcPowerRates)buffer[69];
            results.PowerRateCalc = (PlcPowerRates)buffer[70];
            // Bytes 71 to 73 are bit-packed flags with bit 0 first. Bytes 75, 77 and 78 are read
            // the same way, but bits 1 to 4 of byte 75 and all of byte 76 are never read.
            results.IsOnState = MsgConverter.ToBit(buffer, 71, BitPosition.Zero);
            results.IsLimPower = MsgConverter.ToBit(buffer, 71, BitPosition.One);
            results.IsTransition = MsgConverter.ToBit(buffer, 71, BitPosition.Two);
            results.hasCellVoltHi = MsgConverter.ToBit(buffer, 71, BitPosition.Three);
            results.hasCellVoltPause = MsgConverter.ToBit(buffer, 71, BitPosition.Four);
            results.hasCellVoltLimPower = MsgConverter.ToBit(buffer, 71, BitPosition.Five);
            results.hasCellTempLo = MsgConverter.ToBit(buffer, 71, BitPosition.Six);
            results.hasCellTempHi = MsgConverter.ToBit(buffer, 71, BitPosition.Seven);
            results.hasAmbientTempLo = MsgConverter.ToBit(buffer, 72, BitPosition.Zero);
            results.hasAmbientTempHi = MsgConverter.ToBit(buffer, 72, BitPosition.One);
            results.hasSupplyVoltHi = MsgConverter.ToBit(buffer, 72, BitPosition.Two);
            results.hasSupplyVoltPause = MsgConverter.ToBit(buffer, 72, BitPosition.Three);
            results.hasShuntVoltHi = MsgConverter.ToBit(buffer, 72, BitPosition.Four);
            results.hasShuntVoltPause = MsgConverter.ToBit(buffer, 72, BitPosition.Five);
            results.hasShuntVoltLimPower = MsgConverter.ToBit(buffer, 72, BitPosition.Six);
            results.hasFluidFlowActive = MsgConverter.ToBit(buffer, 72, BitPosition.Seven);
            results.hasShuntSocHi = MsgConverter.ToBit(buffer, 73, BitPosition.Zero);
            results.hasShuntSocPause = MsgConverter.ToBit(buffer, 73, BitPosition.One);
            results.hasCellsAboveInitalBypass = MsgConverter.ToBit(buffer, 73, BitPosition.Two);
            results.hasCellsAboveFinalBypass = MsgConverter.ToBit(buffer, 73, BitPosition.Three);
            results.hasCellsInBypass = MsgConverter.ToBit(buffer, 73, BitPosition.Four);
            results.hasBypassComplete = MsgConverter.ToBit(buffer, 73, BitPosition.Five);
            results.hasBypassTempRelief = MsgConverter.ToBit(buffer, 73, BitPosition.Six);
            results.hasBypassSessionLo = MsgConverter.ToBit(buffer, 73, BitPosition.Seven);
            // Byte 74 holds a whole enum value between the flag bytes, so it is read as a byte and
            // is not split into bits.
            results.AltPowerRateState = (PlcPowerRates)buffer[74];
            // From byte 75, bit 0 is read, followed by bits 5 to 7.
            results.TxBypassExtra = MsgConverter.ToBit(buffer, 75, BitPosition.Zero);
            results.IsBattOkState = MsgConverter.ToBit(buffer, 75, BitPosition.Five);
            results.Dischg_IsOnState = MsgConverter.ToBit(buffer, 75, BitPosition.Six);
            results.Dischg_IsLimPower = MsgConverter.ToBit(buffer, 75, BitPosition.Seven);
            // Byte 77 fills all eight output flags: the FETs in bits 0 to 3 and the relays in bits
            // 4 to 7.
            results.OutputFet5 = MsgConverter.ToBit(buffer, 77, BitPosition.Zero);
            results.OutputFet6 = MsgConverter.ToBit(buffer, 77, BitPosition.One);
            results.OutputFet7 = MsgConverter.ToBit(buffer, 77, BitPosition.Two);
            results.OutputFet8 = MsgConverter.ToBit(buffer, 77, BitPosition.Three);
            results.OutputRelay1 = MsgConverter.ToBit(buffer, 77, BitPosition.Four);
            results.OutputRelay2 = MsgConverter.ToBit(buffer, 77, BitPosition.Five);
            results.OutputRelay3 = MsgConverter.ToBit(buffer, 77, BitPosition.Six);
            results.OutputRelay4 = MsgConverter.ToBit(buffer, 77, BitPosition.Seven);
            // Byte 78 holds the inputs in bits 0 to 5 and the two PWM outputs in bits 6 and 7.
            results.Input1_RunIdleMode = MsgConverter.ToBit(buffer, 78, BitPosition.Zero);
            results.Input2_ChargeNormalMode = MsgConverter.ToBit(buffer, 78, BitPosition.One);
            results.Input3_BattContactor = MsgConverter.ToBit(buffer, 78, BitPosition.Two);
            results.Input4_LoadContactor = MsgConverter.ToBit(buffer, 78, BitPosition.Three);
            // These single-bit inputs are stored as 0 or 1 in ushort fields.
            results.Input5_SigIn = (ushort)(MsgConverter.ToBit(buffer, 78, BitPosition.Four) == true ? 1 : 0);
            results.Input6 = MsgConverter.ToBit(buffer, 78, BitPosition.Five);
            results.OutputPwm1 = (ushort)(MsgConverter.ToBit(buffer, 78, BitPosition.Six) == true ? 1 : 0);
            results.OutputPwm2 = (ushort)(MsgConverter.ToBit(buffer, 78, BitPosition.Seven) == true ? 1 : 0);
        }
        else
        {
            // Any length other than 79, shorter or longer, ends up here and nothing is decoded.
            throw new ArgumentOutOfRangeException();
        }

        // Each call returns a new record that the cache does not hold, so the caller may keep or
        // change it freely.
        return results;
    }

    /// <summary>
    /// Copies a decoded charge log into the live cache sections. Each section is locked on its own,
    /// so a reader can see some sections updated before others.
    /// </summary>
    public static void Mapper(IEventLogChargeSchema source, IDataCache data, DateTime rxTime)
    {
        // SystemStatus.
        SystemStatusSchema status = data.SystemStatus;
        // Device time is written in its own short lock, ahead of the other status fields later on.
        lock (status.thisLock)
        {
            // Only the device time is set here. Supply voltage, ambient temperature and the status
            // receive time follow in a second lock further down, so a reader in between sees the
            // new device time beside the old values.
            status.DeviceTime = source.DeviceTime;
        }

        // LiveCellStats
        CellStatsSchema liveCellStats = data.LiveCellStats;
        // The first LiveCellStats lock copies the statistics but leaves CollectRxTime alone. Until
        // the second lock runs, new values sit beside the previous receive time.
        lock (liveCellStats.thisLock)
        {
            liveCellStats.MinCellVolt = source.MinCellVolt;
            liveCellStats.MaxCellVolt = source.MaxCellVolt;
            liveCellStats.MinCellVolt_ID = source.MinCellVolt_ID;
            liveCellStats.MaxCellVolt_ID = source.MaxCellVolt_ID;
            liveCellStats.MinCellTemp = source.MinCellTemp;
            liveCellStats.MaxCellTemp = source.MaxCellTemp;
            liveCellStats.MinCellTemp_ID = source.MinCellTemp_ID;
            liveCellStats.MaxCellTemp_ID = source.MaxCellTemp_ID;
            liveCellStats.MinBypassAmp = source.MinBypassAmp;
            liveCellStats.MaxBypassAmp = source.MaxBypassAmp;
            liveCellStats.MinBypassPWM_ID = source.MinBypassPWM_ID;
            liveCellStats.MaxBypassPWM_ID = source.MaxBypassPWM_ID;
            liveCellStats.MinBypassTemp = source.MinBypassTemp;
            liveCellStats.MaxBypassTemp = source.MaxBypassTemp;
            liveCellStats.MinBypassTemp_ID = source.MinBypassTemp_ID;
            liveCellStats.MaxBypassTemp_ID = source.MaxBypassTemp_ID;
            liveCellStats.AvgCellVolt = source.AvgCellVolt;
            liveCellStats.AvgCellTemp = source.AvgCellTemp;
            liveCellStats.NumOfCellsInBypass = source.NumOfCellsInBypass;
            liveCellStats.NumOfCellsActive = source.NumOfCellsActive;
            liveCellStats.NumOfCells = source.NumOfCells;
            liveCellStats.MinBypassSession = source.MinBypassSession;
            liveCellStats.MaxBypassSession = source.MaxBypassSession;
            liveCellStats.MinBypassSession_ID = source.MinBypassSession_ID;
            liveCellStats.MaxBypassSession_ID = source.MaxBypassSession_ID;
        }

        // ShuntStatus
        ShuntStatusSchema shunt = data.ShuntStatus;
        lock (shunt.thisLock)
        {
            // The voltage, current and high-resolution state of charge are copied as decoded, with
            // no further conversion.
            shunt.Volt = source.Shunt_Volt;
            shunt.Amp = source.Shunt_Amp;
            shunt.SoC = source.Shunt_SocHiRes;

            // Only the shunt's first receive time is stamped by this message.
            shunt.CollectRxTime1 = rxTime;
        }

        // ControlRemoteStatus
        ControlRemoteStatusSchema remote = data.ControlRemoteStatus;
        lock (remote.thisLock)
        {
            // The targets are copied as the raw 16-bit values, and the source's Dischg_ names map
            // to the section's Discharge_ properties.
            remote.Charge_TargetVolt = source.Charge_TargetVolt;
            remote.Charge_TargetAmp = source.Charge_TargetAmp;
            remote.Discharge_TargetVolt = source.Dischg_TargetVolt;
            remote.Discharge_TargetAmp = source.Dischg_TargetAmp;
            remote.CollectRxMisc = rxTime;
        }

        // SystemStatus.
        lock (status.thisLock)
        {
            // This is a second lock on the same SystemStatus section. It writes the remaining
            // status fields and the receive time, finishing what the earlier device-time block
            // began.
            status.SupplyVolt = source.SupplyVolt;
            status.AmbientTemp = source.AmbientTemp;


            status.CollectRxMisc = rxTime;
        }

        // LiveCellStats
        lock (liveCellStats.thisLock)
        {
            // This is a second lock on LiveCellStats, and CollectRxTime is stamped only here,
            // after both blocks of statistics are in place.
            liveCellStats.NumOfCellsAboveInitalPWM = source.NumOfCellsAboveInitalPWM;
            liveCellStats.NumOfCellsAboveFinalPWM = source.NumOfCellsAboveFinalPWM;
            liveCellStats.CollectRxTime = rxTime;
        }

        // ControlChargeStatus
        ControlChargeStatusSchema charge = data.ControlChargeStatus;
        lock (charge.thisLock)
        {
            // Every charge control flag decoded from bytes 71 to 73 is copied, together with the
            // three power-rate enums.
            charge.PowerRateState = source.PowerRateState;
            charge.PowerRateCalc = source.PowerRateCalc;
            charge.IsOnState = source.IsOnState;
            charge.IsLimPower = source.IsLimPower;
            charge.IsTransition = source.IsTransition;
            charge.hasCellVoltHi = source.hasCellVoltHi;
            charge.hasCellVoltPause = source.hasCellVoltPause;
            charge.hasCellVoltLimPower = source.hasCellVoltLimPower;
            charge.hasCellTempLo = source.hasCellTempLo;
            charge.hasCellTempHi = source.hasCellTempHi;
            charge.hasAmbientTempLo = source.hasAmbientTempLo;
            charge.hasAmbientTempHi = source.hasAmbientTempHi;
            charge.hasSupplyVoltHi = source.hasSupplyVoltHi;
            charge.hasSupplyVoltPause = source.hasSupplyVoltPause;
            charge.hasShuntVoltHi = source.hasShuntVoltHi;
            charge.hasShuntVoltPause = source.hasShuntVoltPause;
            charge.hasShuntVoltLimPower = source.hasShuntVoltLimPower;
            charge.hasFluidFlowActive = source.hasFluidFlowActive;
            charge.hasShuntSocHi = source.hasShuntSocHi;
            charge.hasShuntSocPause = source.hasShuntSocPause;
            charge.hasCellsAboveInitalBypass = source.hasCellsAboveInitalBypass;
            charge.hasCellsAboveFinalBypass = source.hasCellsAboveFinalBypass;
            charge.hasCellsInBypass = source.hasCellsInBypass;
            charge.hasBypassComplete = source.hasBypassComplete;
            charge.hasBypassTempRelief = source.hasBypassTempRelief;
            charge.hasBypassSessionLo = source.hasBypassSessionLo;
            charge.AltPowerRateState = source.AltPowerRateState;
            charge.CollectRxMisc = rxTime;
        }

        // CellGroupStatusSchema
        CellGroupStatusSchema group = data.CellGroupStatus;
        lock (group.thisLock)
        {
            // Only the extra bypass flag from bit 0 of byte 75 goes to the cell group section.
            group.TxBypassExtra = source.TxBypassExtra;
            group.CollectRxMisc = rxTime;
        }

        // ControlCriticalStatusSchema
        ControlCriticalStatusSchema control = data.ControlCriticalStatus;
        lock (control.thisLock)
        {
            // The battery-ok flag from bit 5 of byte 75 is the only value this section takes from
            // the message.
            control.IsBattOkState = source.IsBattOkState;
            control.CollectRxMisc = rxTime;
        }

        // ControlDischargeStatusSchema
        ControlDischargeStatusSchema disch = data.ControlDischargeStatus;
        lock (disch.thisLock)
        {
            // The Dischg_ flags go into the discharge section's IsOnState and IsLimPower. These
            // share names with the charge section's flags but are separate fields.
            disch.IsOnState = source.Dischg_IsOnState;
            disch.IsLimPower = source.Dischg_IsLimPower;
            disch.CollectRxMisc = rxTime;
        }

        // ExpansionStatusSchema
        ExpansionStatusSchema expansion = data.ExpansionStatus;
        lock (expansion.thisLock)
        {
            // All sixteen expansion values are copied. Input5_SigIn, OutputPwm1 and OutputPwm2
            // arrive as 0 or 1 in ushort form, not as booleans.
            expansion.OutputFet5 = source.OutputFet5;
            expansion.OutputFet6 = source.OutputFet6;
            expansion.OutputFet7 = source.OutputFet7;
            expansion.OutputFet8 = source.OutputFet8;
            expansion.OutputRelay1 = source.OutputRelay1;
            expansion.OutputRelay2 = source.OutputRelay2;
            expansion.OutputRelay3 = source.OutputRelay3;
            expansion.OutputRelay4 = source.OutputRelay4;
            expansion.Input1_RunIdleMode = source.Input1_RunIdleMode;
            expansion.Input2_ChargeNormalMode = source.Input2_ChargeNormalMode;
            expansion.Input3_BattContactor = source.Input3_BattContactor;
            expansion.Input4_LoadContactor = source.Input4_LoadContactor;
            expansion.Input5_SigIn = source.Input5_SigIn;
            expansion.Input6 = source.Input6;
            expansion.OutputPwm1 = source.OutputPwm1;
            expansion.OutputPwm2 = source.OutputPwm2;
            expansion.CollectRxMisc = rxTime;
        }
    }
}
