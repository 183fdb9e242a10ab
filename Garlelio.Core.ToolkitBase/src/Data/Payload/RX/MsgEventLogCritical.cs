/*
 * Decodes a fixed 78-byte critical event-log message into an event-log schema and spreads its
 * values through the shared data cache. Parse checks the buffer and has ParseBuffer decode each
 * field from a fixed byte offset. It then copies the result into the cache's recent-critical-log
 * slot under that slot's lock and raises the event-log alert subscription. Mapper is a separate
 * step that takes an already decoded schema and copies its groups into the live status sections of
 * the cache, stamping them with the receive time. Every cache section touched has its own thisLock
 * object, and the locks are taken one at a time.
 */
using System;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgEventLogCritical
    {
        internal const MsgTypes MsgType = MsgTypes.EventLog_Critical;
        /// <summary>
        /// Exact byte count a message must have. Parse quietly skips any other length, while
        /// ParseBuffer throws. The highest offset read is 77, which is the last byte.
        /// </summary>
        internal const int MsgLength = 78;

        #region Parsing

        /// <summary>
        /// Stamps the message with the local clock at call time rather than a time supplied by the
        /// receiver, then defers to the three-argument Parse.
        /// </summary>
        public static void Parse(Byte[] buffer, IDataCache data)
        {
            var msgTime = DateTime.Now;
            Parse(buffer, data, msgTime);
        }

        public static void Parse(Byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null) { throw new ArgumentNullException(); }
            // A buffer of the wrong length is dropped without error, so nothing is stored and no
            // alert fires. For example, a 77-byte buffer returns quietly.
            if (buffer.Length == MsgLength)
            {
                var schema = ParseBuffer(buffer, data);
                // The copy and the receive stamp share one lock hold, so a reader that takes the
                // same lock sees the schema and its time together.
                lock (data.RecentLogCritical.thisLock)
                {
                    data.RecentLogCritical.Copy(schema);
                    data.RecentLogCritical.CollectRxTime = rxTime;
                }
                // Raised after the lock is released, so subscribers run without holding it. It
                // fires for every accepted 78-byte message, because nothing compares the new
                // values with the old ones.
                data.Subscriptions.OnEventLog_Alert();
            }
        }

        /// <summary>
        /// Builds a new schema on each call and touches the cache only by handing it to the
        /// shunt-voltage converter. Any length other than 78 throws ArgumentOutOfRangeException.
        /// Reading starts at offset 8, so bytes 0 to 7 are not read here.
        /// </summary>
        public static IEventLogCriticalSchema ParseBuffer(Byte[] buffer, IDataCache data)
        {
            var msgParsed = new EventLogCriticalSchema();
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgLength)
            {
                // The next field starts at 12, so the layout gives the device time bytes 8 to 11.
                msgParsed.DeviceTime = MsgConverter.ToDateTime(buffer, 8);

                #region Group cell status

                // Voltages and bypass currents step by two bytes (12, 14, 22, 24, 32), while
                // temperatures and IDs step by one. The gaps between offsets fix each field's
                // width in the message, and shifting any one offset misaligns every field after
                // it.
                msgParsed.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                msgParsed.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                // IDs are single raw bytes from 0 to 255, stored with no conversion.
                msgParsed.MinCellVolt_ID = buffer[16];
                msgParsed.MaxCellVolt_ID = buffer[17];
                msgParsed.MinCellTemp = MsgConverter.ToCelcius(buffer, 18);
                msgParsed.MaxCellTemp = MsgConverter.ToCelcius(buffer, 19);
                msgParsed.MinCellTemp_ID = buffer[20];
                msgParsed.MaxCellTemp_ID = buffer[21];
                msgParsed.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 22);
                msgParsed.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 24);
                msgParsed.MinBypassPWM_ID = buffer[26];
                msgParsed.MaxBypassPWM_ID = buffer[27];
                msgParsed.MinBypassTemp = MsgConverter.ToCelcius(buffer, 28);
                msgParsed.MaxBypassTemp = MsgConverter.ToCelcius(buffer, 29);
                msgParsed.MinBypassTemp_ID = buffer[30];
                msgParsed.MaxBypassTemp_ID = buffer[31];
                msgParsed.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 32);
                msgParsed.AvgCellTemp = MsgConverter.ToCelcius(buffer, 34);
                // Cell counts are also raw single bytes. Nothing here checks that in-bypass or
                // active counts stay at or below NumOfCells.
                msgParsed.NumOfCellsInBypass = buffer[35];
                msgParsed.NumOfCellsActive = buffer[36];
                msgParsed.NumOfCells = buffer[37];

                #endregion Group cell status

                #region Group bypass wear

                // BitConverter reads four bytes in the platform's byte order. The explicit
                // float-to-decimal cast throws OverflowException when the value is NaN, infinite
                // or beyond decimal range, and that aborts the whole parse.
                msgParsed.MinBypassSession = (decimal)BitConverter.ToSingle(buffer, 38);
                msgParsed.MaxBypassSession = (decimal)BitConverter.ToSingle(buffer, 42);
                msgParsed.MinBypassSession_ID = buffer[46];
                msgParsed.MaxBypassSession_ID = buffer[47];

                #endregion Group bypass wear

                #region Group shunt status

                // Unlike every other converter here, this one also receives the cache, so its
                // result can depend on cached state as well as on bytes 48 and 49.
                msgParsed.Shunt_Volt = MsgConverter.ToShuntVolt(buffer, 48, data);
                // A four-byte float from bytes 50 to 53, scaled down by 1000 after the cast. For
                // example, a raw 12500.0 gives 12.5. The same overflow rule as the bypass sessions
                // applies.
                msgParsed.Shunt_Amp = (decimal)BitConverter.ToSingle(buffer, 50) / 1000M;
                // The next field starts at 56, so the state of charge occupies bytes 54 and 55.
                msgParsed.Shunt_SocHiRes = MsgConverter.ToSocHiRes(buffer, 54);

                #endregion Group shunt status

                #region Group remote status

                // The four targets are copied as raw unsigned 16-bit numbers from 0 to 65535, with
                // no unit scaling. On a little-endian host, bytes 16 and 39 give 16 + 39 × 256 =
                // 10000.
                msgParsed.Charge_TargetVolt = BitConverter.ToUInt16(buffer, 56);
                msgParsed.Charge_TargetAmp = BitConverter.ToUInt16(buffer, 58);
                msgParsed.Dischg_TargetVolt = BitConverter.ToUInt16(buffer, 60);
                msgParsed.Dischg_TargetAmp = BitConverter.ToUInt16(buffer, 62);

                #endregion Group remote status

                #region Group control status

                // Supply voltage takes bytes 64 and 65, and ambient temperature is the single byte
                // 66, read with the same converter as the cell temperatures.
                msgParsed.SupplyVolt = MsgConverter.ToSupplyV(buffer, 64);
                msgParsed.AmbientTemp = MsgConverter.ToCelcius(buffer, 66);
                // Raw byte counts of cells past the initial and the final PWM stage.
                msgParsed.NumOfCellsAboveInitalPWM = buffer[67];
                msgParsed.NumOfCellsAboveFinalPWM = buffer[68];

                #endregion Group control status

                #region Group control critical

                // Bytes 69 to 71 are never read. Flags are tested by mask within a byte, so Four
                // is the value 16, the fifth bit.
                msgParsed.IsBattOkState = MsgConverter.ToBit(buffer, 72, BitPosition.Zero);
                msgParsed.IsBattOkCalc = MsgConverter.ToBit(buffer, 72, BitPosition.One);
                msgParsed.IsTransition = MsgConverter.ToBit(buffer, 72, BitPosition.Two);
                msgParsed.hasCellsOverdue = MsgConverter.ToBit(buffer, 72, BitPosition.Three);
                msgParsed.hasCellsInVoltLo = MsgConverter.ToBit(buffer, 72, BitPosition.Four);
                msgParsed.hasCellsInVoltHi = MsgConverter.ToBit(buffer, 72, BitPosition.Five);
                msgParsed.hasCellsInTempLo = MsgConverter.ToBit(buffer, 72, BitPosition.Six);
                msgParsed.hasCellsInTempHi = MsgConverter.ToBit(buffer, 72, BitPosition.Seven);
                // Byte 73 uses bits Zero to Six, and bit Seven is not read.
                msgParsed.hasSupplyVoltLo = MsgConverter.ToBit(buffer, 73, BitPosition.Zero);
                msgParsed.hasSupplyVoltHi = MsgConverter.ToBit(buffer, 73, BitPosition.One);
                msgParsed.hasAmbientTempLo = MsgConverter.ToBit(buffer, 73, BitPosition.Two);
                msgParsed.hasAmbientTempHi = MsgConverter.ToBit(buffer, 73, BitPosition.Three);
                msgParsed.hasShuntLoVolt = MsgConverter.ToBit(buffer, 73, BitPosition.Four);
                msgParsed.hasShuntHiVolt = MsgConverter.ToBit(buffer, 73, BitPosition.Five);
                msgParsed.hasShuntLoIdleVolt = MsgConverter.ToBit(buffer, 73, BitPosition.Six);
                // Byte 74 only supplies bits Zero, One, Six and Seven.
                msgParsed.hasShuntPeakCharge = MsgConverter.ToBit(buffer, 74, BitPosition.Zero);
                msgParsed.hasShuntPeakDischg = MsgConverter.ToBit(buffer, 74, BitPosition.One);
                msgParsed.IsCriticalRecovery = MsgConverter.ToBit(buffer, 74, BitPosition.Six);
                msgParsed.IsCriticalPrecharge = MsgConverter.ToBit(buffer, 74, BitPosition.Seven);

                #endregion Group control critical

                #region Group control charge

                // Byte 75 is split between two groups. Bits Zero to Three feed these charge flags,
                // and bits Four and Five feed the discharge flags below.
                msgParsed.Charge_IsOnState = MsgConverter.ToBit(buffer, 75, BitPosition.Zero);
                msgParsed.Charge_IsLimPower = MsgConverter.ToBit(buffer, 75, BitPosition.One);
                msgParsed.Charge_hasCellsInBypass = MsgConverter.ToBit(buffer, 75, BitPosition.Two);
                msgParsed.Charge_hasBypassTempRelief = MsgConverter.ToBit(buffer, 75, BitPosition.Three);

                #endregion control charge

                #region Group control discharge

                msgParsed.Dischg_IsOnState = MsgConverter.ToBit(buffer, 75, BitPosition.Four);
                msgParsed.Dischg_IsLimPower = MsgConverter.ToBit(buffer, 75, BitPosition.Five);

                #endregion Group control discharge

                #region Group expan status

                // Byte 76 is used in full: FET outputs 5 to 8 on bits Zero to Three and relays 1
                // to 4 on bits Four to Seven.
                msgParsed.OutputFet5 = MsgConverter.ToBit(buffer, 76, BitPosition.Zero);
                msgParsed.OutputFet6 = MsgConverter.ToBit(buffer, 76, BitPosition.One);
                msgParsed.OutputFet7 = MsgConverter.ToBit(buffer, 76, BitPosition.Two);
                msgParsed.OutputFet8 = MsgConverter.ToBit(buffer, 76, BitPosition.Three);
                msgParsed.OutputRelay1 = MsgConverter.ToBit(buffer, 76, BitPosition.Four);
                msgParsed.OutputRelay2 = MsgConverter.ToBit(buffer, 76, BitPosition.Five);
                msgParsed.OutputRelay3 = MsgConverter.ToBit(buffer, 76, BitPosition.Six);
                msgParsed.OutputRelay4 = MsgConverter.ToBit(buffer, 76, BitPosition.Seven);
                msgParsed.Input1_RunIdleMode = MsgConverter.ToBit(buffer, 77, BitPosition.Zero);
                msgParsed.Input2_ChargeNormalMode = MsgConverter.ToBit(buffer, 77, BitPosition.One);
                msgParsed.Input3_BattContactor = MsgConverter.ToBit(buffer, 77, BitPosition.Two);
                msgParsed.Input4_LoadContactor = MsgConverter.ToBit(buffer, 77, BitPosition.Three);
                // This bit and the two PWM bits are stored as ushort 1 or 0 instead of bool, so a
                // set bit becomes 1. Code that reads these schema fields must treat them as
                // numbers.
                msgParsed.Input5_SigIn = (MsgConverter.ToBit(buffer, 77, BitPosition.Four)) ? (ushort)1 : (ushort)0;
                msgParsed.Input6 = MsgConverter.ToBit(buffer, 77, BitPosition.Five);
                msgParsed.OutputPwm1 = (MsgConverter.ToBit(buffer, 77, BitPosition.Six)) ? (ushort)1 : (ushort)0;
                msgParsed.OutputPwm2 = (MsgConverter.ToBit(buffer, 77, BitPosition.Seven)) ? (ushort)1 : (ushort)0;

                #endregion Group expan status
            }
            else
            {
                // Reached for any non-null buffer whose length is not 78, since null already
                // threw.
                throw new ArgumentOutOfRangeException();
            }
            return msgParsed;
        }

        #endregion Parsing

        #region Mapping

        /// <summary>
        /// Copies a decoded schema into the live cache sections, each under its own lock. Locks are
        /// taken one at a time and never nested. Each section is therefore consistent on its own,
        /// but a concurrent reader may see some sections already updated and others not yet. Every
        /// section except the first system-status update gets rxTime as its freshness stamp.
        /// </summary>
        public static void Mapper(IEventLogCriticalSchema source, IDataCache data, DateTime rxTime)
        {
            // References are fetched once at the start; the sections are then changed in place,
            // not replaced.
            var dstSys = data.SystemStatus;
            var dstCellStat = data.LiveCellStats;
            var dstShntStat = data.ShuntStatus;
            var dstCtrlRemote = data.ControlRemoteStatus;
            var dstCtrlCritical = data.ControlCriticalStatus;
            var dstCtrlChargeStat = data.ControlChargeStatus;
            var dstCtrlDischgStat = data.ControlDischargeStatus;
            var dstExpanStat = data.ExpansionStatus;

            #region Group cell status

            // System status is locked twice: here for the device time, and again further down for
            // the supply readings and the stamp. Between the two holds it carries the new device
            // time with the old stamp.
            lock (dstSys.thisLock)
            {
                dstSys.DeviceTime = source.DeviceTime;
            }

            // Cell statistics and bypass wear share this one lock hold. The cell section's stamp
            // is written only in its second hold further down.
            lock (dstCellStat.thisLock)
            {
                dstCellStat.MinCellVolt = source.MinCellVolt;
                dstCellStat.MaxCellVolt = source.MaxCellVolt;
                dstCellStat.MinCellVolt_ID = source.MinCellVolt_ID;
                dstCellStat.MaxCellVolt_ID = source.MaxCellVolt_ID;
                dstCellStat.MinCellTemp = source.MinCellTemp;
                dstCellStat.MaxCellTemp = source.MaxCellTemp;
                dstCellStat.MinCellTemp_ID = source.MinCellTemp_ID;
                dstCellStat.MaxCellTemp_ID = source.MaxCellTemp_ID;
                dstCellStat.MinBypassAmp = source.MinBypassAmp;
                dstCellStat.MaxBypassAmp = source.MaxBypassAmp;
                dstCellStat.MinBypassPWM_ID = source.MinBypassPWM_ID;
                dstCellStat.MaxBypassPWM_ID = source.MaxBypassPWM_ID;
                dstCellStat.MinBypassTemp = source.MinBypassTemp;
                dstCellStat.MaxBypassTemp = source.MaxBypassTemp;
                dstCellStat.MinBypassTemp_ID = source.MinBypassTemp_ID;
                dstCellStat.MaxBypassTemp_ID = source.MaxBypassTemp_ID;
                dstCellStat.AvgCellVolt = source.AvgCellVolt;
                dstCellStat.AvgCellTemp = source.AvgCellTemp;
                dstCellStat.NumOfCellsInBypass = source.NumOfCellsInBypass;
                dstCellStat.NumOfCellsActive = source.NumOfCellsActive;
                dstCellStat.NumOfCells = source.NumOfCells;

                #endregion Group cell status

                #region Group bypass wear

                dstCellStat.MinBypassSession = source.MinBypassSession;
                dstCellStat.MaxBypassSession = source.MaxBypassSession;
                dstCellStat.MinBypassSession_ID = source.MinBypassSession_ID;
                dstCellStat.MaxBypassSession_ID = source.MaxBypassSession_ID;
            }
            #endregion Group bypass wear

            #region Group shunt status

            lock (dstShntStat.thisLock)
            {
                dstShntStat.Volt = source.Shunt_Volt;
                dstShntStat.Amp = source.Shunt_Amp;
                dstShntStat.SoC = source.Shunt_SocHiRes;
                // Shunt values get CollectRxTime1, not the CollectRxMisc or CollectRxTime stamps
                // the other sections use.
                dstShntStat.CollectRxTime1 = rxTime;
            }
            #endregion Group shunt status

            #region Group remote status

            lock (dstCtrlRemote.thisLock)
            {
                // Schema and cache names differ here: Dischg_ becomes Discharge_. Values are
                // copied unchanged from the raw 16-bit targets.
                dstCtrlRemote.Charge_TargetVolt = source.Charge_TargetVolt;
                dstCtrlRemote.Charge_TargetAmp = source.Charge_TargetAmp;
                dstCtrlRemote.Discharge_TargetVolt = source.Dischg_TargetVolt;
                dstCtrlRemote.Discharge_TargetAmp = source.Dischg_TargetAmp;
                dstCtrlRemote.CollectRxMisc = rxTime;
            }
            #endregion Group remote status

            #region Group control status

            lock (dstSys.thisLock)
            {
                // Second system-status hold. CollectRxMisc here also covers the device time set in
                // the first hold.
                dstSys.SupplyVolt = source.SupplyVolt;
                dstSys.AmbientTemp = source.AmbientTemp;
                dstSys.CollectRxMisc = rxTime;
            }

            lock (dstCellStat.thisLock)
            {
                // Second cell-statistics hold. CollectRxTime set here is the only stamp for
                // everything written in the first hold too.
                dstCellStat.NumOfCellsAboveInitalPWM = source.NumOfCellsAboveInitalPWM;
                dstCellStat.NumOfCellsAboveFinalPWM = source.NumOfCellsAboveFinalPWM;
                dstCellStat.CollectRxTime = rxTime;
            }
            #endregion Group control status

            #region Group control critical

            lock (dstCtrlCritical.thisLock)
            {
                // Each critical flag is copied one-for-one under a single lock, so readers see the
                // whole flag set from one message.
                dstCtrlCritical.IsBattOkState = source.IsBattOkState;
                dstCtrlCritical.IsBattOkCalc = source.IsBattOkCalc;
                dstCtrlCritical.IsTransition = source.IsTransition;
                dstCtrlCritical.hasCellsOverdue = source.hasCellsOverdue;
                dstCtrlCritical.hasCellsInVoltLo = source.hasCellsInVoltLo;
                dstCtrlCritical.hasCellsInVoltHi = source.hasCellsInVoltHi;
                dstCtrlCritical.hasCellsInTempLo = source.hasCellsInTempLo;
                dstCtrlCritical.hasCellsInTempHi = source.hasCellsInTempHi;
                dstCtrlCritical.hasSupplyVoltLo = source.hasSupplyVoltLo;
                dstCtrlCritical.hasSupplyVoltHi = source.hasSupplyVoltHi;
                dstCtrlCritical.hasAmbientTempLo = source.hasAmbientTempLo;
                dstCtrlCritical.hasAmbientTempHi = source.hasAmbientTempHi;
                dstCtrlCritical.hasShuntLoVolt = source.hasShuntLoVolt;
                dstCtrlCritical.hasShuntHiVolt = source.hasShuntHiVolt;
                dstCtrlCritical.hasShuntLoIdleVolt = source.hasShuntLoIdleVolt;
                dstCtrlCritical.hasShuntPeakCharge = source.hasShuntPeakCharge;
                dstCtrlCritical.hasShuntPeakDischg = source.hasShuntPeakDischg;
                dstCtrlCritical.IsCriticalRecovery = source.IsCriticalRecovery;
                dstCtrlCritical.IsCriticalPrecharge = source.IsCriticalPrecharge;
                dstCtrlCritical.CollectRxMisc = rxTime;
            }
            #endregion Group control critical

            #region Group control charge

            lock (dstCtrlChargeStat.thisLock)
            {
                // The Charge_ prefix is dropped in the cache. The charge and discharge sections
                // use the same member names, so the right destination here rests only on which
                // section is locked and written.
                dstCtrlChargeStat.IsOnState = source.Charge_IsOnState;
                dstCtrlChargeStat.IsLimPower = source.Charge_IsLimPower;
                dstCtrlChargeStat.hasCellsInBypass = source.Charge_hasCellsInBypass;
                dstCtrlChargeStat.hasBypassTempRelief = source.Charge_hasBypassTempRelief;
                dstCtrlChargeStat.CollectRxMisc = rxTime;
            }
            #endregion control charge

            #region Group control discharge

            lock (dstCtrlDischgStat.thisLock)
            {
                // Discharge on-state and power-limit flags, taken from bits Four and Five of byte
                // 75.
                dstCtrlDischgStat.IsOnState = source.Dischg_IsOnState;
                dstCtrlDischgStat.IsLimPower = source.Dischg_IsLimPower;
                dstCtrlDischgStat.CollectRxMisc = rxTime;
            }
            #endregion Group control discharge

            #region Group expan status

            lock (dstExpanStat.thisLock)
            {
                // Expansion outputs and inputs are copied as decoded. Input5_SigIn and both PWM
                // outputs stay numeric 0 or 1, while the rest are bool.
                dstExpanStat.OutputFet5 = source.OutputFet5;
                dstExpanStat.OutputFet6 = source.OutputFet6;
                dstExpanStat.OutputFet7 = source.OutputFet7;
                dstExpanStat.OutputFet8 = source.OutputFet8;
                dstExpanStat.OutputRelay1 = source.OutputRelay1;
                dstExpanStat.OutputRelay2 = source.OutputRelay2;
                dstExpanStat.OutputRelay3 = source.OutputRelay3;
                dstExpanStat.OutputRelay4 = source.OutputRelay4;
                dstExpanStat.Input1_RunIdleMode = source.Input1_RunIdleMode;
                dstExpanStat.Input2_ChargeNormalMode = source.Input2_ChargeNormalMode;
                dstExpanStat.Input3_BattContactor = source.Input3_BattContactor;
                dstExpanStat.Input4_LoadContactor = source.Input4_LoadContactor;
                dstExpanStat.Input5_SigIn = source.Input5_SigIn;
                dstExpanStat.Input6 = source.Input6;
                dstExpanStat.OutputPwm1 = source.OutputPwm1;
                dstExpanStat.OutputPwm2 = source.OutputPwm2;
                // The expansion section's stamp is written last, inside the same lock as its
                // values.
                dstExpanStat.CollectRxMisc = rxTime;
            }
            #endregion Group expan status
        }

        #endregion Mapping
    }
}
